/*
 * Stores one data file from the zxrditdata folder in the teacher database's datafile table, as a
 * row holding its name, its MD5 hash and its bytes.
 */
using System.IO;
using MySql.Data.MySqlClient;
using Models;
using Common;

namespace TDAL
{
    public class DataFileService
    {
        /// <summary>
        /// Stores zxrditdata\&lt;code&gt;.rar as one datafile row, replacing the older row.
        /// </summary>
        public static int XmlSingleFile2Data(string code, int flag)
        {
            string fileName = code + ".rar";
            string file = CommonData.dataPath + "zxrditdata\\" + fileName;
            // A missing file leaves the table unchanged and returns 0.
            if (!File.Exists(file)) return 0;
            // The delete runs first so that each file name keeps a single row; the delete and the
            // insert each open their own connection.
            MySql_Helper.Update(CommonData.conStringJiaoData, "DELETE FROM datafile WHERE fileName=@fileName",
                new MySqlParameter("@fileName", fileName));
            // Returns the insert's affected row count, which is 1 when it succeeds.
            return MySql_Helper.Update(CommonData.conStringJiaoData,
                "INSERT INTO datafile(fileName,md5,fileBin) VALUES(@fileName,@md5,@fileBin)",
                new MySqlParameter("@fileName", fileName),
                new MySqlParameter("@md5", new FileSystemOperation().GetMD5HashFromFile(file)),
                new MySqlParameter("@fileBin", File.ReadAllBytes(file)));
        }
    }
}
