/*
 * Fills the shared state in Models.CommonData at start-up and handles version checks, in-place
 * updates and registration renewal. LightInitSet sets fixed values and creates the data folders.
 * AllInitSet runs it first, then reads connection strings, the teacher server, user folders and
 * file hashes, in an order where later steps read fields set by earlier ones. getNewVerInfo saves
 * the server's version text into the updata folder. SmallUpdataFile reads that text back, checks a
 * zip already placed there, and copies the zip's files into the program folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using TDAL;
using Models;
using Common;

namespace BLL
{
    public class InitializationManager
    {
        /// <summary>
        /// 启动最简单初始化
        /// </summary>
        public void LightInitSet()
        {
            // The non-null curPC acts as the guard, so only the first call fills these fields.
            // AllInitSet still reassigns curSubject and curPC at its end.
            if (Models.CommonData.curPC != null) { return; }
            Models.CommonData.curUser = new SysUserManager().GetUserByNo("863170666");
            // GetUserByNo must return a user, or this line throws. The loaded user's userNo is
            // then replaced at once.
            Models.CommonData.curUser.userNo = StringOper.InitRandNum(6);
            Models.CommonData.obretoUrl = "http://www.exam-updates.example/";
            //机器数据
            Models.CommonData.dataPath = Application.StartupPath + "\\zxrddata\\";
            // dataPath is later read by Display's picture loading and by AllInitSet.
            Models.CommonData.curPC = new SysPC();
            Models.CommonData.curSubject = new SysSubjectManager().GetSysSubjectInfo();
            Models.CommonData.tmpString = "";
            Models.CommonData.frmProductExeCode = "NONE66LANGKAO863951666TL89945166";
            Models.CommonData.frmProductZxrdStr = "863951666TL89945166NONE66LANGKAO";

            FileSystemOperation.CreateFolderIfNotExist(Application.StartupPath + "\\tmp\\");
            FileSystemOperation.CreateFolderIfNotExist(Application.StartupPath + "\\updata\\");
            FileSystemOperation.CreateFolderIfNotExist(Application.StartupPath + "\\videos\\");
        }

        public void AllInitSet()
        {
            LightInitSet();
            string logFile = Application.StartupPath + "\\uplog0.rar";
            FileSystemOperation.WriteLog(logFile, "initset", "start", "", "");

            // applySer, two steps later, replaces this connection string when it finds a teacher
            // server.
            Models.CommonData.conStringJiaoData = new StartData().GetConnStr("DEFAULT");
            FileSystemOperation.WriteLog(logFile, "initset", "netip", "", "");
            Models.CommonData.isSerTeacher = applySer();
            Models.CommonData.userDefaultPath = SysParaManager.GetSysValue("userDefaultPath");
            Models.CommonData.userSetPath =
                SysParaManager.GetSysValue("userSetPath").Replace("/", "\\");
            // GetUserPath reads userDefaultPath and userSetPath, so this call must come after the
            // two lines above.
            Models.CommonData.userPath = GetUserPath();

            // systemdrive holds a drive such as "C:", which gives "C:\ksdata\". PingRule.MyDesin
            // later reads a file from this folder.
            Models.CommonData.ksdataPath = System.Environment.GetEnvironmentVariable("systemdrive")+"\\ksdata\\";
            FileSystemOperation.CreateFolderIfNotExist(Models.CommonData.ksdataPath);
            FileSystemOperation.WriteLog(logFile, "initset", "ksdata", "", "");

            string fileName = Application.StartupPath + "\\BLL.dll";
            Models.CommonData.zxrdBllCode = new FileSystemOperation().GetMD5HashFromFile(fileName);
            fileName = Models.CommonData.dataPath + "zxrditdata\\288892.rar";
            Models.CommonData.bllZxrdStr = FileSystemOperation.ReadSingleFile(fileName, "GB2312");
            Models.CommonData.curSubject = new SysSubjectManager().GetSysSubjectInfo();
            Models.CommonData.curPC = new SysCurPCManager().GetPCInfo();
            FileSystemOperation.WriteLog(logFile, "initset", "end", "", "");
        }

        public string GetUserPath()
        {
            // Both path fields are changed in place. An empty default becomes the built-in folder,
            // and a set path whose parent is empty falls back to the default.
            if (Models.CommonData.userDefaultPath == "")
            {
                Models.CommonData.userDefaultPath = "C:\\itexam";
            }
            if (FileSystemOperation.getFatherPath(
                Models.CommonData.userSetPath) == "")
            {
                Models.CommonData.userSetPath = Models.CommonData.userDefaultPath;
            }

            string userPath = Models.CommonData.userSetPath + "\\";
            string visualPan = SysParaManager.GetSysValue("userVisualPan");
            // Only the first character is used, upper-cased, and only the letters K to Z are
            // accepted; any other value leaves the plain path. Example: "m" with userSetPath
            // "D:\exam" builds subst M: "D:\exam", hands it to DosCommand and returns "M:\".
            if (visualPan.Length >= 1)
            {
                visualPan = visualPan.Substring(0, 1).ToUpper();
                if ("KLMNOPQRSTUVWXYZ".IndexOf(visualPan) >= 0)
                {
                    if (!Directory.Exists(Models.CommonData.userSetPath))
                    {
                        Directory.CreateDirectory(Models.CommonData.userSetPath);
                    }
                    // Quotes are stripped from the path so that the quoted subst argument can't be
                    // closed early.
                    string cmdStr = "subst " + visualPan + ": \""
                        + Models.CommonData.userSetPath.Replace("\"", "") + "\"";
                    new Common.Other().DosCommand(cmdStr);
                    userPath = visualPan + ":\\";
                }
            }
            return userPath;
        }

        public string GetConSuccess(string connTmpStr)
        {
            Models.CommonData.connBackResult = new SysParaManager().GetConSuccess(connTmpStr);
            return Models.CommonData.connBackResult;
        }

        public void getRegNewInfo(string zcm)
        {
            if (new SysRegInfo().isRightNumberZcm(zcm,
                "0123456789", "0123456789", "0123456789") == false)
            {
                //无效序列号
                new SysRegInfo().WriteRegCC(
                    "AAAAAAAAAAAAAAAAAAAAAAAAAAAAA",
                    "BBBBBBBBBBBBBBBBBBBBBBBBBBBBB");
                return;
            }

            string urlAdd = "http://reg.licensing.example/";
            // The registration host alternates with the use count: odd counts use the second host,
            // even counts the first.
            if (new StartData().getUserTimesNum() % 2 == 1) { urlAdd = "http://reg2.licensing.example/"; }


            string lUrl = urlAdd + "reg/GetNewInfo/" + zcm + "?rnd=" + StringOper.InitRandNum(8);
            // The reply is upper-cased, so every tag is searched for in upper case.
            string getInfo = FileSystemOperation.GetTxtFromUri(lUrl, "GB2312").ToUpper();
            //返回内容 ZXRDSOFTRESULT[SUCCESS][ZCM1]...[ENDZCM1][ZCM2]...[ENDZCM2][ENDZXRDSOFTRESULT] 
            if (getInfo.IndexOf("zxrdsoftresult".ToUpper()) >= 0)
            {
                SysRegInfo objSysRegInfo = new SysRegInfo();
                // ERROR is checked before SUCCESS, so a reply that holds both writes the stop
                // values. A reply without the result tag changes nothing.
                if (getInfo.IndexOf("ERROR") >= 0)
                {
                    //要求停止的错误注册码
                    objSysRegInfo.WriteRegCC(
                        "AAAAAAAAAAAAAAAAACCCCCCCCCCCCC",
                        "BBBBBBBBBBBBBBBBBBBBBBBBBBBBB");
                    return;
                }
                else if (getInfo.IndexOf("SUCCESS") >= 0)
                {
                    string zcm1 = StringOper.GetMidStr(getInfo, "[ZCM1]", "[ENDZCM1]");
                    string zcm2 = StringOper.GetMidStr(getInfo, "[ZCM2]", "[ENDZCM2]");
                    // Each code is trimmed, padded with the fixed filler and cut to 29 characters.
                    // An empty code becomes the whole 29-character filler, and a 10-character code
                    // keeps its own text plus the filler's first 19 characters.
                    zcm1 = (zcm1.Trim() + "TIMEH-ASBEE-NMORE-THANA-YEARA").Substring(0, 29);
                    zcm2 = (zcm2.Trim() + "TIMEH-ASBEE-NMORE-THANA-YEARA").Substring(0, 29);
                    string zcm1Full = objSysRegInfo.GetFullStrZcmBySource(zcm1);
                    string zcm2Full = objSysRegInfo.GetFullStrZcmBySource(zcm2);
                    objSysRegInfo.WriteRegCC(zcm1Full, zcm2Full);
                }
            }
        }
        public String getNewVerInfo()
        {
            string verUrl = Models.CommonData.obretoUrl
                + "Itexam/Ver/" + Models.CommonData.kmdm;
            string verInfo = FileSystemOperation.GetTxtFromUri(verUrl, "GB2312");
            string bigVer;
            // The reply must start with "zxrdver["; any other reply returns "error".
            if (verInfo.IndexOf("zxrdver[") == 0)
            {
                bigVer = StringOper.GetMidStr(verInfo, "zxrdver[", "]");
                // If the server version is greater as a string, the download page opens and the
                // version is returned bare. Otherwise the small-version info is fetched and the
                // result gets a "V" prefix, so callers receive two formats.
                if (string.Compare(bigVer, Models.CommonData.curSubject.verQues) > 0)
                {
                    MessageBox.Show("已有新版本！\r\n最新题库版本是：" + bigVer +
                        "\r\n请及时下载安装新版本软件。");
                    Process.Start(Models.CommonData.obretoUrl
                        + "Itexam/DownSoft/" + Models.CommonData.kmdm);
                }
                else
                {
                    getSmallVerInfo(bigVer);
                    bigVer = "V" + bigVer;
                }
            }
            else
            {
                bigVer = "error";
            }
            return bigVer;
        }

        private void getSmallVerInfo(string bigVer)
        {
            string verUrl = Models.CommonData.obretoUrl
                + "Itexam/SmallVer/" + Models.CommonData.kmdm;
            string verInfo = FileSystemOperation.GetTxtFromUri(verUrl, "GB2312");
            // urlsver.ini keeps the whole reply and urlbver.ini keeps the big version.
            // SmallUpdataFile reads both of them later.
            if (verInfo.IndexOf("zxrdver[") == 0)
            {
                string thePath = Application.StartupPath + "\\updata\\";
                FileSystemOperation.WriteFile(
                    thePath + "urlsver.ini", verInfo, "GB2312");
                FileSystemOperation.WriteFile(
                    thePath + "urlbver.ini", bigVer, "GB2312");
            }
        }
        /// <summary>
        /// 软件升级支持
        /// 没有的话不提示
        /// 有新版本的话升级，再提示
        /// </summary>
        public void SmallUpdataFile()
        {
            string logFile = Application.StartupPath + "\\uplog2.rar";
            string iFile, lFileName, infoStr, sTmp, md5Tmp, rePath;
            string theUpPath = Application.StartupPath + "\\updata\\";
            string verIniFileName = theUpPath + "urlbver.ini";
            //获得版本
            iFile = FileSystemOperation.ReadSingleFile(verIniFileName, "GB2312");
            FileSystemOperation.WriteLog(logFile, iFile,
                Models.CommonData.curSubject.verQues, "", "");
            // The update continues only when the big version stored by getSmallVerInfo equals the
            // installed question-bank version.
            if (string.Compare(iFile, Models.CommonData.curSubject.verQues) != 0) { return; }
            //本地的版本信息
            verIniFileName = theUpPath + "setupver.ini";
            iFile = FileSystemOperation.ReadSingleFile(verIniFileName, "GB2312");
            verIniFileName = theUpPath + "urlsver.ini";
            sTmp = FileSystemOperation.ReadSingleFile(verIniFileName, "GB2312");
            
            lFileName = StringOper.GetMidStr(sTmp, "[Ver]", "[endVer]");
            FileSystemOperation.WriteLog(logFile, lFileName, iFile, "", "");
            // setupver.ini holds the installed small version. The update runs only when the
            // server's [Ver] sorts after it as a string.
            if (string.Compare(lFileName, iFile) <= 0) { return; }

            md5Tmp = StringOper.GetMidStr(sTmp, "[Md5]", "[endMd5]");
            rePath = StringOper.GetMidStr(sTmp, "[addr]", "[endaddr]");
            // The zip must already be in updata; this method only checks it. Example: kmdm "K1"
            // and version "0105" give "updata\K10105.zip", which is unzipped to "updata\K10105\".
            infoStr = theUpPath + Models.CommonData.kmdm + lFileName + ".zip";
            string sMd5Tmp = new FileSystemOperation().GetMD5HashFromFile(infoStr);
            FileSystemOperation.WriteLog(logFile, md5Tmp, sMd5Tmp, "", "");
            // A hash that differs from [Md5] stops the update before anything is unzipped or
            // copied.
            if (md5Tmp != sMd5Tmp) { return; }//二次不出错
            MessageBox.Show("已准备好升级文件，将要升级！", "文件日期" + lFileName);
            FileSystemOperation.WriteLog(logFile, infoStr, theUpPath, "", "");
            new FileSystemOperation().UnZipFile(infoStr, theUpPath);

            string sUpPath = theUpPath + Models.CommonData.kmdm
                + lFileName + "\\";
            verIniFileName = sUpPath + "uplist.ini";
            FileSystemOperation.WriteLog(logFile, "tfile", verIniFileName, "", "");
            
            // Each uplist.ini line has the form "source,target". The source is relative to the
            // unzipped folder and the target is relative to the program folder.
            List<string> fileList = FileSystemOperation.ReadMultiFileToList(verIniFileName, "GB2312");
            int iNum = 0;
            foreach (string s in fileList)
            {
                string fileA = StringOper.GetLeftStr(s, ",");
                string fileB = StringOper.GetRightStr(s, ",");
                // A line whose source or target resolves outside its own folder, for example
                // through "..", is skipped rather than copied.
                if (!IsInsideFolder(sUpPath, sUpPath + fileA)
                    || !IsInsideFolder(Application.StartupPath, Application.StartupPath + "\\" + fileB))
                {
                    continue;
                }
                iNum += FileSystemOperation.CopyFileNum(
                    sUpPath + fileA, Application.StartupPath + "\\"
                    + fileB, "");
                FileSystemOperation.WriteLog(logFile, sUpPath + fileA, Application.StartupPath + "\\" + fileB, "", "");
                
            }
            //成功后再写入
            verIniFileName = theUpPath + "setupver.ini";
            // The new small version is recorded only after the copy loop. The file named by
            // getUserTimesFile is then reset to 0.
            FileSystemOperation.WriteFile(verIniFileName, lFileName, "GB2312");
            MessageBox.Show("已成功升级" + iNum + "个文件！");
            verIniFileName = new StartData().getUserTimesFile();
            FileSystemOperation.WriteFile(verIniFileName, "0", "GB2312");
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                // The trailing separator stops a sibling folder with a longer name from matching.
                // Base "C:\app" becomes "C:\app\", so "C:\app2\x" fails. Paths that GetFullPath
                // rejects return false.
                string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool applySer()
        {
            string txtSer = new StartData().getSerIPString();
            bool isTeacher = new DataValidate().IsSerIP(txtSer);
            if (isTeacher) {
                Models.CommonData.teacherFtpUrl = "ftp://" + txtSer + ":5168/";
                Models.CommonData.conStringJiaoData = new StartData().GetConnStr(txtSer);
            }
            return isTeacher;
        }
    }
}
