/*
 * Passes settings lookups through to SysParaService, and tests a MySQL connection string by
 * opening one connection and closing it again.
 */
using System;
using MySql.Data.MySqlClient;
using TDAL;

namespace BLL
{
    public class SysParaManager
    {
        public static string GetSysValue(string name)
        {
            return SysParaService.GetSysValue(name);
        }

        /// <summary>
        /// Opens a connection with the string; "success", or the error text.
        /// </summary>
        public string GetConSuccess(string connStr)
        {
            try
            {
                // The using block closes the connection at once, because only whether Open
                // succeeds matters.
                using (MySqlConnection conn = new MySqlConnection(connStr))
                {
                    conn.Open();
                }
                return "success";
            }
            catch (Exception ex)
            {
                // Any failure comes back as its message rather than an exception, so callers
                // compare the result with "success".
                return ex.Message;
            }
        }
    }
}
