using Models;
using Common;

namespace TDAL
{
    public class SysParaService
    {
        /// <summary>
        /// The value of the "name:value" line of the settings file; "" when there is none.
        /// </summary>
        public static string GetSysValue(string name)
        {
            string file = CommonData.dataPath + "zxrditdata\\289023.rar";
            foreach (string line in FileSystemOperation.ReadMultiFileToList(file, "GB2312"))
            {
                string tmp = line.Trim();
                if (tmp.IndexOf(name + ":") == 0) return tmp.Substring(name.Length + 1).Trim();
            }
            return "";
        }
    }
}
