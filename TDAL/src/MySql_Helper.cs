using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace TDAL
{
    /// <summary>
    /// MySQL access for the teacher data store.
    /// </summary>
    public static class MySql_Helper
    {
        public static int Update(string connStr, string sql, params MySqlParameter[] pars)
        {
            using (MySqlConnection conn = new MySqlConnection(connStr))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(pars);
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A reader that closes its connection when it is closed; null when the connection cannot
        /// be opened.
        /// </summary>
        public static MySqlDataReader GetReader(string connStr, string sql, params MySqlParameter[] pars)
        {
            MySqlConnection conn = new MySqlConnection(connStr);
            try
            {
                conn.Open();
            }
            catch (Exception)
            {
                conn.Dispose();
                return null;
            }
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            cmd.Parameters.AddRange(pars);
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
    }
}
