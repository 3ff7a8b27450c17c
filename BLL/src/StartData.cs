using Models;
using TDAL;
using Common;

namespace BLL
{
    public class StartData
    {
        /// <summary>
        /// Connection string to the teacher store on the server; "DEFAULT" is this machine.
        /// Database, user and password come from the settings file.
        /// </summary>
        public string GetConnStr(string server)
        {
            if (server == "DEFAULT") server = "localhost";
            return "server=" + server + ";database=" + SysParaService.GetSysValue("dbName")
                + ";user id=" + SysParaService.GetSysValue("dbUser")
                + ";password=" + SysParaService.GetSysValue("dbPwd") + ";charset=utf8;SslMode=None;";
        }

        /// <summary>
        /// The teacher server's address; empty when there is none.
        /// </summary>
        public string getSerIPString()
        {
            return SysParaService.GetSysValue("serIP");
        }

        public string getUserTimesFile()
        {
            return CommonData.ksdataPath + "usertimes.rar";
        }

        public int getUserTimesNum()
        {
            return StringOper.ObjectToInt(FileSystemOperation.ReadSingleFile(getUserTimesFile(), "GB2312"));
        }
    }
}
