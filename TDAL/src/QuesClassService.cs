/*
 * Manages question classes: their definitions, read from an XML data file or from the quesclass
 * table, and lookups over the list held in CommonData.AllQClassList. The static lookups scan that
 * shared list in order and return the first match or null, and the paper builder relies on them.
 * Choosing a program for a class writes it to a text file beside the executable and to the class
 * file, and links the class's file extensions to it in the registry. Another group of static
 * methods keeps per-class lists of marked question numbers in files under ksdataPath. Xml2Data
 * rebuilds the quesclass table from the XML file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using MySql.Data.MySqlClient;
using Models;
using Common;
using System.Data.OleDb;

namespace TDAL
{
    public class QuesClassService
    {
        private string getQuesClassXmlFile(int force = 0)
        {
            int classFileCode = 289035;
            return CommonData.dataPath + "\\zxrditdata\\" + classFileCode + ".rar";
        }



        /// <summary>
        /// 获取题库的大类列表
        /// </summary>
        /// <returns></returns>
        public List<QuesClass> getAllQuesClassXmlList()
        {
            string qXPath = "QuesClasss/QuesClass";

            string qReferFile = getQuesClassXmlFile();
            List<QuesClass> qlist = new List<QuesClass>();

            // Any failure while reading ends the loop without an error and returns the classes
            // read so far.
            try
            {
                List<XmlNode> qnodeList = XMLHelper.GetXmlNodeListByXpath(qReferFile, qXPath);
                foreach (XmlNode qcNode in qnodeList)
                {
                    //取节点值

                    int qcqId = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "qId"));
                    string qcqClass = XMLHelper.GetSonStringByXpath(qcNode, "qClass");
                    string qcqCName = XMLHelper.GetSonStringByXpath(qcNode, "qCName");
                    string qcqAnsExe = XMLHelper.GetSonStringByXpath(qcNode, "qAnsExe");
                    string qcqExeName = XMLHelper.GetSonStringByXpath(qcNode, "qExeName");
                    string qcqExeShortName = XMLHelper.GetSonStringByXpath(qcNode, "qExeShortName");
                    string qcqRegKeyPath = XMLHelper.GetSonStringByXpath(qcNode, "qRegKeyPath");
                    string qcqExtension = XMLHelper.GetSonStringByXpath(qcNode, "qExtension");
                    string qcqPingMethod = XMLHelper.GetSonStringByXpath(qcNode, "qPingMethod");
                    float qcqScore = (float)StringOper.ObjectToNum(XMLHelper.GetSonStringByXpath(qcNode, "qScore"));
                    int qcqNumber = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "qNumber"));
                    int qcqTime = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "qTime"));
                    string qcqSubPath = XMLHelper.GetSonStringByXpath(qcNode, "qSubPath");
                    string qcqPrefix = XMLHelper.GetSonStringByXpath(qcNode, "qPrefix");
                    string qcqPostfix = XMLHelper.GetSonStringByXpath(qcNode, "qPostfix");
                    string qcqNumCode = XMLHelper.GetSonStringByXpath(qcNode, "qNumCode");
                    string qcqDemo = XMLHelper.GetSonStringByXpath(qcNode, "qDemo");

                    QuesClass qcInfo = new QuesClass()
                    {
                        qId = qcqId,
                        qClass = qcqClass,
                        qCName = qcqCName,
                        qAnsExe = qcqAnsExe,
                        qExeName = qcqExeName,
                        qExeShortName=qcqExeShortName,
                        qRegKeyPath=qcqRegKeyPath,
                        qExtension=qcqExtension,
                        qPingMethod=qcqPingMethod,
                        qScore = qcqScore,
                        qNumber = qcqNumber,
                        qTime = qcqTime,
                        qSubPath = qcqSubPath,
                        qPrefix = qcqPrefix,
                        qPostfix = qcqPostfix,
                        qNumCode = qcqNumCode,
                        qDemo = qcqDemo
                    };

                    qlist.Add(qcInfo);

                }

            }
            catch { }


            return qlist;
        }



        /// <summary>
        /// 按qClass获取题库大类的信息
        /// </summary>
        /// <param name="qClass"></param>
        /// <returns></returns>
        public static QuesClass GetQuesClassInfoByClass(string qClass)
        {
            // Null comes back both when the list isn't loaded and when nothing matches. The
            // argument is trimmed but stored classes are not, and the comparison is
            // case-sensitive, so "a" does not find "A".
            if (CommonData.AllQClassList == null) return null;

            foreach (QuesClass qClass0 in CommonData.AllQClassList)
            {
                if (qClass0.qClass == qClass.Trim()) return qClass0;
            }

            return null;
        }

        /// <summary>
        /// 按qNumCode获取题库大类的信息
        /// </summary>
        /// <param name="qNumCode"></param>
        /// <returns></returns>
        public static QuesClass GetQuesClassInfoByNumCode(string qNumCode)
        {
            // Same rules as the class lookup, but matched on qNumCode.
            if (CommonData.AllQClassList == null) return null;

            foreach (QuesClass qClass0 in CommonData.AllQClassList)
            {
                if (qClass0.qNumCode == qNumCode.Trim()) return qClass0;
            }

            return null;
        }


        public List<QuesClass> GetAppClassList()
        {
            if (CommonData.AllQClassList == null) return null;

            List<QuesClass> allClassList = new List<QuesClass>();
            foreach (QuesClass qClass0 in CommonData.AllQClassList)
            {
                // Keeps only classes whose short program name is longer than three characters and
                // contains no "NULL" in any case; "excel" stays, while "null" or "" is dropped.
                if (qClass0.qExeShortName.Length > 3 && qClass0.qExeShortName.ToUpper().IndexOf("NULL") < 0)
                {
                    allClassList.Add(qClass0);
                }
            }
            return allClassList;
        }

        /// <summary>
        /// Returns 0 when the chosen file doesn't exist, and 1 in teacher-server mode or when the
        /// class file's qExeName is "W". Otherwise it returns the count from SetNodeTxt. The backup
        /// text file and the registry links are written before either check, so they happen
        /// whenever the file exists.
        /// </summary>
        public int SetAppPathFromXml(string qClass, string qExeName)
        {
            if (!System.IO.File.Exists(qExeName)) return 0;


            //写备份文件
            FileSystemOperation.WriteFile(System.Windows.Forms.Application.StartupPath + "\\" + qClass + "exepath.txt", qExeName, "GB2312");
            //采用动态联结
            relationExe(qClass, qExeName);

            if (CommonData.isSerTeacher) return 1;

            //备份文件
            string qReferFile = getQuesClassXmlFile();
            string qReferNode = "QuesClasss/QuesClass[qClass='" + qClass.Trim() + "']/qExeName";
            if (XMLHelper.GetXmlNodeTextByXPath(qReferFile, qReferNode).ToUpper() == "W") return 1;

            // The class file is backed up before its node is rewritten.
            new BackupFilesService().BackExamData(qReferFile);

            //修改节点
            int rows = new XMLHelper().SetNodeTxt(qReferFile, qReferNode, qExeName);
            return rows;
        }

        /// <summary>
        /// 是否是选择题
        /// </summary>
        /// <param name="qClass2"></param>
        public static bool IsChoiceQues(string qClass2)
        {
            // Two spaces are appended so that an empty class still has a first character; only
            // that letter counts, so "B2" is a choice class and "" is not.
            string qc = (qClass2.Trim() + "  ").Substring(0, 1);
            if (qc == "A" || qc == "B" || qc == "C") return true;
            else return false;
        }

        private void SetAppOpenByExtension(string qExtension, string qExeName)
        {
            // The value read from the extension's key names a second key, whose shell\Open\command
            // is set to the program in quotes followed by "%1", for example "C:\x.exe" "%1".
            string qReferKey = "HKEY_CLASSES_ROOT\\." + qExtension + ",";
            string qExeFile0 = new OpertionRegedit().GetRegistry(qReferKey);

            qReferKey = "HKEY_CLASSES_ROOT\\" + qExeFile0 + "\\shell\\Open\\command,";
            qExeFile0 = "\"" + qExeName + "\" \"%1\"";
            new OpertionRegedit().SetRegistry(qReferKey, qExeFile0);
        }

        /// <summary>
        /// 关联exe
        /// </summary>
        /// <param name="qClass"></param>
        /// <param name="qExeName"></param>
        private void relationExe(string qClass, string qExeName)
        {
            // Failures here, including a class that isn't found, are swallowed, so the caller
            // still goes on to update the class file.
            try
            {
                string qExtName = GetQuesClassInfoByClass(qClass).qExtension;
                // The current question's program is switched only when curQuesId indexes an
                // existing entry, and this happens before the extension check.
                if (CommonData.curPaperList != null && CommonData.curPaperList.Count > CommonData.curQuesId)
                    CommonData.curPaperList[CommonData.curQuesId].oExeFile = qExeName;

                if (qExtName == null) return;
                List<string> qlist = StringOper.StrToList(qExtName);
                foreach (string qext in qlist)
                {
                    SetAppOpenByExtension(qext, qExeName);
                }
            }
            catch { }
        }

        /// <summary>
        /// 根据exe截取的头和注册表中路径，获取软件名称
        /// </summary>
        /// <param name="qExeShortName"></param>
        /// <param name="qRegKeyPath"></param>
        /// <returns></returns>
        public string getSoftName(string qExeShortName, string qRegKeyPath)
        {
            // Known short names map to fixed labels. For the three office programs, later version
            // checks override earlier ones, so a key path holding both "12.0" and "15.0" gets the
            // "15.0" label. Other names come back lower-cased with ".exe" removed, so "Tool.EXE"
            // gives "tool".
            string sna = qExeShortName.ToLower();
            sna = sna.Replace(".exe", "");

            if (sna == "idle" || sna == "idle.bat" || sna == "idle.pyw") sna = "Python";
            if (sna == "wps" || sna == "et" || sna == "wpp") sna = "WPS";
            if (sna == "winword" || sna == "excel" || sna == "powerpnt")
            {
                sna = "MS Office";
                if (qRegKeyPath.IndexOf("11.0") > 0) sna = "MS Office 2003";
                if (qRegKeyPath.IndexOf("12.0") > 0) sna = "MS Office 2007";
                if (qRegKeyPath.IndexOf("14.0") > 0) sna = "MS Office 2010";
                if (qRegKeyPath.IndexOf("15.0") > 0) sna = "MS Office 2013";
            }
            return sna;
        }

        //签名相关
        static List<string> GetSignListByClass(string qclass)
        {
            // Each class has its own sign file, holding a comma-separated list of question numbers
            // read as GB2312 text.
            string eFile = CommonData.ksdataPath + "\\5555" + qclass + ".rar";
            string eLastTime = FileSystemOperation.ReadSingleFile(eFile, "GB2312");
            return StringOper.StrToList(eLastTime);
        }

        /// <summary>
        /// 按qClass和qNo串，返回这些题号的签名情况
        /// </summary>
        public static string GetSignListByClassQnoList(string qclass, string qNoListString)
        {
            List<string> alllist = GetSignListByClass(qclass);
            StringBuilder qtemp = new StringBuilder();
            // Wrapping the list in commas makes matches whole numbers only: in ",3,12," a stored
            // "1" is not found inside "12".
            string qNoList3 = "," + qNoListString + ",";
            qNoList3 = qNoList3.Replace(" ", "");

            foreach (string qno in alllist)
            {
                if (qNoList3.IndexOf("," + qno.Trim() + ",") >= 0)
                {
                    qtemp.Append(qno.Trim());
                    qtemp.Append(",");
                }
            }

            // An empty result is reported as "0" rather than as an empty string.
            if (qtemp == null || qtemp.ToString().Trim() == "") return "0";
            return qtemp.ToString().DelRightChar(',');
        }

        /// <summary>
        /// Appends ",qNo" and then strips spaces and doubled commas; starting from an empty file,
        /// adding 5 leaves ",5", which is why readers skip an empty first piece.
        /// </summary>
        public static void AddSignByClass(string qclass, string qNo)
        {
            if (IsSignByClass(qclass, qNo)) return;

            string eFile = CommonData.ksdataPath + "\\5555" + qclass + ".rar";
            string eLastTime = FileSystemOperation.ReadSingleFile(eFile, "GB2312");
            eLastTime = eLastTime + "," + qNo;
            eLastTime = eLastTime.Replace(" ", "");
            eLastTime = eLastTime.Replace(",,", ",");
            FileSystemOperation.WriteFile(eFile, eLastTime, "GB2312");
        }

        /// <summary>
        /// Wraps the list in commas, replaces ",qNo," with a single comma, then trims the outer
        /// commas: "3,5,8" with 5 removed goes ",3,5,8," to ",3,8," to "3,8".
        /// </summary>
        public static void DelSignByClass(string qclass, string qNo)
        {
            string eFile = CommonData.ksdataPath + "\\5555" + qclass + ".rar";
            string eLastTime = FileSystemOperation.ReadSingleFile(eFile, "GB2312");
            eLastTime = eLastTime.Replace(" ", "");
            eLastTime = eLastTime.Replace(",,", ",");
            eLastTime = "," + eLastTime + ",";
            eLastTime = eLastTime.Replace("," + qNo.Trim() + ",", ",");
            if (eLastTime.Length > 1 && eLastTime.IndexOf(",") == 0) eLastTime = eLastTime.Substring(1);
            eLastTime = eLastTime.DelRightChar(',');
            FileSystemOperation.WriteFile(eFile, eLastTime, "GB2312");
        }

        public static bool IsSignByClass(string qclass, string qNo)
        {
            // The match is exact and untrimmed, so "05" does not match a stored "5".
            if (GetSignListByClass(qclass).Exists(o => o == qNo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// All marked questions of every class, with the class name and the question's title.
        /// </summary>
        public static List<SignQuesSim> getAllSignQuess()
        {
            // Walks every class and every number in its sign file, loading each question from the
            // choice or operation store by class.
            List<SignQuesSim> qlist = new List<SignQuesSim>();
            foreach (QuesClass qc in CommonData.AllQClassList)
            {
                foreach (string qno in GetSignListByClass(qc.qClass))
                {
                    // The sign file may start with a comma, which leaves an empty piece.
                    int qNo = StringOper.ObjectToInt(qno);
                    if (qNo == 0) continue;
                    Question q = IsChoiceQues(qc.qClass) ? QuestionService.GetChoiceByQnoClassXml(qc.qClass, qNo)
                        : QuestionService.GetOprationInfoNoFile(qc.qClass, qNo) ?? new Question();
                    qlist.Add(new SignQuesSim() { qNo = qNo, qClass = qc.qClass, qCName = qc.qCName, qTitle = q.qTitle, qDescription = q.qDescription });
                }
            }
            return qlist;
        }

        //XML创建数据表
        public int Xml2Data()
        {
            // Reads the classes from the XML file, then deletes and refills the table, so the
            // table ends up holding exactly the file's classes.
            List<QuesClass> mlist = new QuesClassService().getAllQuesClassXmlList();

            int irows = 0;
            // A class file that is missing or can't be read gives no classes; the table is kept.
            if (mlist.Count == 0) return irows;
            string m_qSql = "DELETE FROM quesclass";
            MySql_Helper.Update(CommonData.conStringJiaoData, m_qSql);//删除以前的


            foreach (QuesClass qc in mlist)
            {
                m_qSql = "INSERT INTO quesclass(qId,qClass,qExtension,qCName,qAnsExe,qExeName,qExeShortName,qRegKeyPath,qPingMethod,qScore,qNumber,qTime,qSubPath,qPrefix,qPostfix,qNumCode,qDemo)"
                          + " VALUES(@qId,@qClass,@qExtension,@qCName,@qAnsExe,@qExeName,@qExeShortName,@qRegKeyPath,@qPingMethod,@qScore,@qNumber,@qTime,@qSubPath,@qPrefix,@qPostfix,@qNumCode,@qDemo)";

                MySqlParameter[] p0 ={
                                         new MySqlParameter("@qId",qc.qId),
                                         new MySqlParameter("@qClass",qc.qClass),
                                         new MySqlParameter("@qExtension",qc.qExtension),
                                         new MySqlParameter("@qCName",qc.qCName),
                                         new MySqlParameter("@qAnsExe",qc.qAnsExe),
                                         new MySqlParameter("@qExeName", qc.qExeName),
                                         new MySqlParameter("@qExeShortName", qc.qExeShortName),
                                         new MySqlParameter("@qRegKeyPath", qc.qRegKeyPath),
                                         new MySqlParameter("@qPingMethod", qc.qPingMethod),
                                         new MySqlParameter("@qScore",qc.qScore),
                                         new MySqlParameter("@qNumber",qc.qNumber),
                                         new MySqlParameter("@qTime",qc.qTime),
                                         new MySqlParameter("@qSubPath",qc.qSubPath),
                                         new MySqlParameter("@qPrefix",qc.qPrefix),
                                         new MySqlParameter("@qPostfix",qc.qPostfix),
                                         new MySqlParameter("@qNumCode",qc.qNumCode),
                                         new MySqlParameter("@qDemo",qc.qDemo)  
                             };
                // The count returned is the sum of the inserted rows, and each class's related
                // operation setup runs straight after its insert.
                irows = irows + MySql_Helper.Update(CommonData.conStringJiaoData, m_qSql, p0);

                //部署大类相关操作
                new CreateDataTabel().CreateOperation(qc.qClass);

            }

            // The code passed here is the same number that getQuesClassXmlFile uses for the class
            // file's name.
            DataFileService.XmlSingleFile2Data("289035",0);//小题种类和数量的设置
            return irows;
        }

        /// <summary>
        /// 从数据表中，读取题目的大类
        /// </summary>
        /// <returns></returns>
        public List<QuesClass> getAllQuesClassDataList()
        {
            string qSql = "SELECT * FROM quesclass WHERE 1=1";

            // Returns null when no reader is available, and an empty list when the table has no
            // rows.
            MySqlDataReader qdr = MySql_Helper.GetReader(CommonData.conStringJiaoData, qSql);
            if (qdr == null) return null;

            List<QuesClass> qlist = new List<QuesClass>();

            while (qdr.Read())
            {
                QuesClass qcInfo = new QuesClass()
                {
                    qId = StringOper.ObjectToInt(qdr["qId"]),

                    qClass = StringOper.ObjectToString(qdr["qClass"]),
                    qCName = qdr["qCName"].ToString(),
                    qAnsExe = qdr["qAnsExe"].ToString(),
                    qExeName = qdr["qExeName"].ToString(),
                    qExeShortName = qdr["qExeShortName"].ToString(),
                    qRegKeyPath = qdr["qRegKeyPath"].ToString(),
                    qExtension = qdr["qExtension"].ToString(),
                    qPingMethod = qdr["qPingMethod"].ToString(),
                    qScore = (float)StringOper.ObjectToNum(qdr["qScore"]),
                    qNumber = StringOper.ObjectToInt(qdr["qNumber"]),
                    qTime = StringOper.ObjectToInt(qdr["qTime"]),
                    qSubPath = qdr["qSubPath"].ToString(),
                    qPrefix = qdr["qPrefix"].ToString(),
                    qPostfix = qdr["qPostfix"].ToString(),
                    qNumCode = qdr["qNumCode"].ToString(),
                    qDemo = qdr["qDemo"].ToString()

                };

                qlist.Add(qcInfo);
            }

            // The reader is closed only after every row has been read into the list.
            qdr.Close();

            return qlist;
        }



    }
}
