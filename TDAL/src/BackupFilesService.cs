using System;

namespace TDAL
{
    public class BackupFilesService
    {
        /// <summary>
        /// Copies the file beside itself with the date and time in its name.
        /// </summary>
        public void BackExamData(string file)
        {
            System.IO.File.Copy(file, file + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak", true);
        }
    }
}
