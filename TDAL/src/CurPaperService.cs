/*
 * Builds the list of question entries for one exam paper from an Examination's comma-separated
 * lists. GetCurPaperNoDataList splits the number, class, score, section-type and section-count
 * lists and pads the class and score lists from their first item. It then walks the question
 * numbers, tracking the section each entry falls in and its place within that section. Each stored
 * number is folded into its class's range by GetTrueqNoByqClass, and getPaperComplete then fills
 * in the content from the choice or operation question store, or falls back to a
 * getDefaultCurPaper placeholder. For operation questions, getFullMainFolder works out the working
 * folder that also feeds the %kspath% text in the title, and the finished count is written to
 * CommonData.quesCount.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using Models;
using Common;

namespace TDAL
{
    public class CurPaperService
    {
        /// <summary>
        /// 生成试卷
        /// </summary>
        public List<CurPaper> GetCurPaperNoDataList(Examination parExamination)
        {
            // A null exam yields null rather than an empty list, so callers must check the result
            // before using it.
            if (parExamination == null) return null;

            // The five lists are parallel by position: piece i of the number list pairs with piece
            // i of the class and score lists, while the type and count lists have one piece per
            // section.
            List<string> arrayQnolist = new List<string>(parExamination.eQNoList.Split(new char[] { ',' }));//题号列表
            List<string> arrayClasslist = new List<string>(parExamination.eClassList.Split(new char[] { ',' }));//类型列表
            List<string> arrayValuelist = new List<string>(parExamination.eValueList.Split(new char[] { ',' }));//分数列表
            List<string> arrayqTypelist = new List<string>(parExamination.eTypeList.Split(new char[] { ',' }));//题目大类，比如选择题，操作题，填空题等
            List<string> arrayqNumlist = new List<string>(parExamination.eTypeNum.Split(new char[] { ',' }));//题目大类中，各自的个数

            // A short class list is padded by repeating its first class, so an exam whose
            // eClassList holds one class applies it to every question; numbers "3,7,9" with class
            // "B" become classes B, B, B.
            if (arrayClasslist.Count < arrayQnolist.Count)
            {
                for (int m = arrayClasslist.Count; m < arrayQnolist.Count; m++)
                {
                    arrayClasslist.Add(arrayClasslist[0]);
                }
            }
            // The same padding applies to scores: one score "2" with three numbers gives scores 2,
            // 2, 2.
            if (arrayValuelist.Count < arrayQnolist.Count)
            {
                for (int i = arrayValuelist.Count; i < arrayQnolist.Count; i++)
                {
                    arrayValuelist.Add(arrayValuelist[0]);
                }
            }

            List<CurPaper> curPaperList = new List<CurPaper>();
            string qBigTypeName;//本题大类的名称
            // qBigType is the zero-based section index into the type and count lists, and qHerType
            // is the one-based position inside that section.
            int qBigType = 0;
            int qHerType = 1;
            // The loop runs over the question-number list; the padded class and score lists have at
            // least as many entries, and extra classes are ignored.
            for (int i = 0; i < arrayQnolist.Count; i++)
            {
                // The section name is looked up on every pass from the current section's class, so
                // the type list needs an entry for each section the numbers reach.
                qBigTypeName = QuesClassService.GetQuesClassInfoByClass(arrayqTypelist[qBigType]).qCName;
                CurPaper mCPaper = new CurPaper();
                // cNo is the zero-based position of the entry in the whole paper;
                // getFullMainFolder shows it one-based for [quesno].
                mCPaper.cNo = i;
                mCPaper.qBigNo = qBigType;
                mCPaper.qBigClassName = qBigTypeName;
                mCPaper.qHerNo = qHerType;
                mCPaper.qNo = GetTrueqNoByqClass(arrayQnolist[i], arrayClasslist[i]);
                mCPaper.qClass = arrayClasslist[i];
                mCPaper.qScore = (float)StringOper.ObjectToNum(arrayValuelist[i]);
                mCPaper.eNo = parExamination.eNo;
                // The answer fields start out empty, with score 0 and state 0, for every newly
                // built entry.
                mCPaper.uScore = 0;
                mCPaper.uAnswer = "";
                mCPaper.uState = 0;
                mCPaper.uErrInfo = "";
                // The mark flag compares the folded number, as text, with the class's sign file.
                mCPaper.uSign = QuesClassService.IsSignByClass(mCPaper.qClass, mCPaper.qNo.ToString());

                //获取题目的每一道题的具体内容
                mCPaper = getPaperComplete(mCPaper);

                curPaperList.Add(mCPaper);

                // When the position reaches the section's count, the next entry opens the next
                // section at position 1; eTypeNum "2,3" gives (section, position) pairs (0,1),
                // (0,2), (1,1), (1,2), (1,3).
                if (qHerType >= StringOper.ObjectToInt(arrayqNumlist[qBigType]))
                {
                    qBigType++;//进入下一大类
                    qHerType = 1;
                }
                else
                {
                    qHerType++;
                }
            }
            // The global question count is set from the built list, so it follows the
            // question-number list.
            CommonData.quesCount = curPaperList.Count;
            return curPaperList;
        }

        /// <summary>
        /// Maps a stored number into 1..qNumber of the class: larger numbers wrap by remainder and
        /// an exact multiple maps to the last question. With qNumber 50, 7 stays 7, 57 becomes 7
        /// and 100 becomes 50. A stored 0 stays 0, which getPaperComplete turns into a placeholder.
        /// </summary>
        private static int GetTrueqNoByqClass(string sourceNo0, string qClass)
        {
            int sourceno = StringOper.ObjectToInt(sourceNo0);
            QuesClass curClassInfo = QuesClassService.GetQuesClassInfoByClass(qClass);

            int trueqNo = sourceno;
            int qNumber = curClassInfo.qNumber;
            if (qNumber == 0) qNumber = 1000;//为0的话，保险起见，设置一个大数
            if (sourceno > qNumber) trueqNo = sourceno % qNumber;
            if (trueqNo == 0 && sourceno > 0) trueqNo = qNumber;

            return trueqNo;
        }

        /// <summary>
        /// 创建默认的题目
        /// </summary>
        private CurPaper getDefaultCurPaper(CurPaper iPaper)
        {
            // Builds a new object instead of editing the one passed in. It copies only the
            // position, section and exam numbers and fixes the score at 1.0 whatever the exam set.
            // Class "A" is one that IsChoiceQues counts as a choice class.
            return new CurPaper()
            {
                cNo = iPaper.cNo,
                qBigNo = iPaper.qBigNo,
                qBigClassName = iPaper.qBigClassName,
                qHerNo = iPaper.qHerNo,
                eNo = iPaper.eNo,
                choiceA = "没有这个题目",
                choiceB = "没有这个题目",
                choiceC = "没有这个题目",
                choiceD = "没有这个题目",
                qTitle = "空白题目,请继续做下一题。这个题号是个占位符",
                qScore = 1.0F,
                qCaption = "没有这个题目，请做下一题",
                qId = 1,
                qStAnswer = "没有这个题目",
                qAnalysis = "没有这个题目",
                oFilePath = "",
                qInit = "",
                oAnsExe = "",
                oExeFile = "",
                oMainFileName = "",
                qClass = "A"
            };
        }

        /// <summary>
        /// 获取完整题目信息
        /// </summary>
        private CurPaper getPaperComplete(CurPaper iPaper)
        {
            // Number 0 yields a placeholder question in place of this entry. The placeholder keeps
            // the entry's position, section and exam numbers, but not its qNo.
            if (iPaper.qNo == 0)
            {
                return getDefaultCurPaper(iPaper);
            }
            else if (QuesClassService.IsChoiceQues(iPaper.qClass))
            {
                //如果是选择题
                QChoice mQChoice = QuestionService.GetChoiceByQnoClassXml(iPaper.qClass, iPaper.qNo);
                // Choice questions take their fields from the QChoice record, and their folder is
                // the user path itself rather than a per-class folder.
                iPaper.qId = mQChoice.qId;
                iPaper.choiceA = mQChoice.choiceA;
                iPaper.choiceB = mQChoice.choiceB;
                iPaper.choiceC = mQChoice.choiceC;
                iPaper.choiceD = mQChoice.choiceD;
                iPaper.qCaption = mQChoice.qCaption;
                iPaper.qTitle = mQChoice.qTitle;
                iPaper.qStAnswer = mQChoice.qStAnswer;
                iPaper.qAnalysis = mQChoice.qAnalysis;
                iPaper.oFilePath = CommonData.userPath;
                iPaper.qInit = mQChoice.qInit;
                iPaper.qFileList = mQChoice.qFileList;

                return iPaper;
            }
            else
            {
                //如果是操作题
                QOperation mQOperation = QuestionService.GetOprationInfoNoFile(iPaper.qClass, iPaper.qNo);
                // A missing operation question or class also falls back to the placeholder.
                if (mQOperation == null) return getDefaultCurPaper(iPaper);

                // The class record supplies the programs and the title's prefix and postfix;
                // operation fields are only copied once both lookups have succeeded.
                QuesClass mQClass = QuesClassService.GetQuesClassInfoByClass(iPaper.qClass);
                if (mQClass == null) return getDefaultCurPaper(iPaper);

                iPaper.qCaption = mQOperation.qCaption;
                iPaper.qId = mQOperation.qId;
                iPaper.qStAnswer = mQOperation.qStAnswer;
                iPaper.qAnalysis = mQOperation.qAnalysis;
                iPaper.qInit = mQOperation.qInit;
                // The folder must be set before the title is built, because the %kspath%
                // substitution below reads oFilePath.
                iPaper.oFilePath = getFullMainFolder(iPaper);
                iPaper.oExeFile = mQClass.qExeName;
                iPaper.oAnsExe = mQClass.qAnsExe;
                iPaper.qBack1 = mQOperation.qBack1;
                string qOMainFileName = mQOperation.oMainFileName;
                iPaper.oMainFileName = qOMainFileName;

                // Main file names starting with "EX@" encode a program. The six characters after
                // the marker are joined with a path read from a data file, and the main file
                // becomes "0". A shorter name gives the characters it has.
                if (qOMainFileName.Length >= 3 && qOMainFileName.Substring(0, 3) == "EX@")
                {
                    // The data file is read as GB2312 text, and its contents are appended to the
                    // characters taken from the main file name.
                    string appPath = FileSystemOperation.ReadSingleFile(CommonData.dataPath + "zxappex.zip", "GB2312");
                    iPaper.oExeFile = qOMainFileName.Substring(3, Math.Min(6, qOMainFileName.Length - 3)) + appPath;
                    iPaper.oMainFileName = "0";
                }

                // Prefixes and postfixes shorter than three characters are dropped. These
                // assignments change the QuesClass object held in CommonData.AllQClassList itself,
                // so later lookups of this class see the cleared values.
                if (mQClass.qPrefix.Length < 3) mQClass.qPrefix = "";
                if (mQClass.qPostfix.Length < 3) mQClass.qPostfix = "";
                if (mQOperation.qTitle.IndexOf("[nopost]") >= 0) mQClass.qPostfix = "";
                //题目任意位置增加标记[nopost]，则强制不显示后缀
                mQOperation.qTitle = mQOperation.qTitle.Replace("[nopost]", "");

                // The title is prefix, title and postfix joined, and then each placeholder is
                // replaced; %kspath% and %userpath% are first passed through DelRightChar('\\').
                string qpreTitle = mQClass.qPrefix + mQOperation.qTitle + mQClass.qPostfix;
                qpreTitle = qpreTitle.Replace("%kspath%", iPaper.oFilePath.DelRightChar('\\'));
                qpreTitle = qpreTitle.Replace("%userpath%", CommonData.userPath.DelRightChar('\\'));
                qpreTitle = qpreTitle.Replace("%ksfile%", iPaper.oMainFileName);
                string userSet2Path = SysParaService.GetSysValue("userSet2Path");
                // When userSet2Path is empty, any %*% marker stays in the title as written.
                if (userSet2Path != "")
                {
                    qpreTitle = qpreTitle.Replace("%*%", userSet2Path);
                }
                iPaper.qTitle = qpreTitle;

                iPaper.qFileList = mQOperation.qFileList;

                return iPaper;
            }
        }

        /// <summary>
        /// 获取题目的根目录
        /// </summary>
        /// <param name="iPaper">当前题目</param>
        /// <returns>返回题目的子目录</returns>
        private string getFullMainFolder(CurPaper iPaper)
        {
            // userPath always gets a backslash added; any doubled backslashes that result are
            // collapsed at the end.
            string userPath = CommonData.userPath + "\\";
            string subFolder;
            string qSubPath0 = QuesClassService.GetQuesClassInfoByClass(iPaper.qClass).qSubPath.Trim();

            //子目录中[rand]n表示生成n位随机数（默认4位），[ksno]、[examno]、[quesno]、[qno]替换为相应编号；以$开头表示完整路径

            if (qSubPath0.IndexOf("[rand]") >= 0)
            {
                // The digits after [rand] give the length, and any value outside 1..10 falls back
                // to 4. The marker and what follows are replaced by random digits, so
                // "work[rand]6" becomes "work" plus six random digits.
                int qrandLen = StringOper.ObjectToInt(StringOper.GetRightStr(qSubPath0, "[rand]"));
                if (qrandLen <= 0) qrandLen = 4;
                if (qrandLen > 10) qrandLen = 4;
                qSubPath0 = StringOper.GetLeftStr(qSubPath0, "[rand]") + StringOper.InitRandNum(qrandLen);
            }
            else if (qSubPath0.IndexOf("[ksno]") >= 0) qSubPath0 = qSubPath0.Replace("[ksno]", CommonData.curUser.userNo);
            else if (qSubPath0.IndexOf("[examno]") >= 0) qSubPath0 = qSubPath0.Replace("[examno]", StringOper.GetRightFixLength(CommonData.curExamNo, 4));
            else if (qSubPath0.IndexOf("[quesno]") >= 0) qSubPath0 = qSubPath0.Replace("[quesno]", StringOper.GetRightFixLength(iPaper.cNo + 1, 2));
            else if (qSubPath0.IndexOf("[qno]") >= 0) qSubPath0 = qSubPath0.Replace("[qno]", StringOper.GetRightFixLength(iPaper.qNo, 2));

            // An empty sub-path or "0" means the user folder itself.
            if (qSubPath0 == null || qSubPath0 == "0" || qSubPath0.Length < 1)
            {
                subFolder = userPath + "\\";
            }
            else if (qSubPath0.Substring(0, 1) == "$")
            {
                subFolder = qSubPath0.Substring(1) + "\\";
            }
            else
            {
                subFolder = userPath + qSubPath0 + "\\";
            }

            // Two passes turn runs of up to four backslashes into one; "D:\ks\" with two added
            // backslashes goes "D:\ks\\\" to "D:\ks\\" to "D:\ks\".
            subFolder = subFolder.Replace("\\\\", "\\");
            subFolder = subFolder.Replace("\\\\", "\\");

            return subFolder;
        }


    }
}
