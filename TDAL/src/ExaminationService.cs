/*
 * Supplies Examination records, which describe a paper through comma-separated lists of question
 * numbers, classes and scores plus section types and counts. GetExamListFromXml reads every exam
 * from a data file, and GetExamByNo picks one by number. It takes the list already held in
 * CommonData.AllExamList unless the number is 200 or 300, or the uSelf system value is "1", in
 * which case the exam is built elsewhere. GetExamDataBySelf builds an exam from system values,
 * spreading numbers across each class or drawing them at random, and GetExamByUnitDetail builds a
 * single-class exam from a unit's details. CurPaperService turns these records into question
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Models;
using Common;
using MySql.Data.MySqlClient;

namespace TDAL
{
    public class ExaminationService
    {
        private string getExamXmlFile()
        {
            int examFileCode = 289037;
            // The path joins dataPath, a fixed subfolder and a fixed numeric file name.
            return CommonData.dataPath + "\\zxrditdata\\" + examFileCode + ".rar";
        }

        /// <summary>
        /// 获取考试种类列表
        /// </summary>
        /// <returns></returns>
        public List<Examination> GetExamListFromXml()
        {
            string qReferFile = getExamXmlFile();
            string qXPath = "Examinations/Examination";

            List<Examination> qlist = new List<Examination>();

            // Any failure while reading ends the loop without an error and returns the exams read
            // so far, which may be none.
            try
            {
                List<XmlNode> qnodeList = XMLHelper.GetXmlNodeListByXpath(qReferFile, qXPath);
                foreach (XmlNode qcNode in qnodeList)
                {
                    //取节点值
                    int kqNo = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "eNo"));
                    string kqName = XMLHelper.GetSonStringByXpath(qcNode, "eName");
                    int kqNum = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "eNum"));
                    string kqNoList = XMLHelper.GetSonStringByXpath(qcNode, "eQNoList");
                    string kqClassList = XMLHelper.GetSonStringByXpath(qcNode, "eClassList");
                    string kqValueList = XMLHelper.GetSonStringByXpath(qcNode, "eValueList");
                    int kqTime = StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(qcNode, "eTime"));
                    string kqTypeList = XMLHelper.GetSonStringByXpath(qcNode, "eTypeList");
                    string kqTypeNum = XMLHelper.GetSonStringByXpath(qcNode, "eTypeNum");

                    Examination kqInfo = new Examination();

                    kqInfo.eNo = kqNo;
                    kqInfo.eName = kqName;
                    kqInfo.eNum = kqNum;
                    kqInfo.eQNoList = kqNoList;
                    kqInfo.eClassList = kqClassList;
                    kqInfo.eValueList = kqValueList;
                    kqInfo.eTime = kqTime;
                    kqInfo.eTypeList = kqTypeList;
                    kqInfo.eTypeNum = kqTypeNum;

                    qlist.Add(kqInfo);

                }

            }
            catch { }

            return qlist;
        }

        /// <summary>
        /// 按编号获取考试
        /// </summary>
        /// <param name="eNo">考试编号</param>
        /// <returns></returns>
        public Examination GetExamByNo(int eNo)
        {
            // Numbers 200 and 300 are checked before the uSelf setting, so they take precedence
            // over it; with uSelf "1", every other number builds a spread exam seeded by that
            // number.
            if (eNo == 200) return GetExamDataBySelf(200);
            else if (eNo == 300) return new ExamDataService().GetExamByJiaoShi(); //获取系统绑定的题目信息
            else if (SysParaService.GetSysValue("uSelf") == "1") return GetExamDataBySelf(eNo);


            // eNo is a zero-based index into the loaded list, and a missing list or an index past
            // its end gives null.
            if (CommonData.AllExamList == null) return null;
            if (eNo >= CommonData.AllExamList.Count) return null;
            Examination mExam = CommonData.AllExamList[eNo];
            if (CommonData.examType == examType.jiao)
            {
                // In jiao mode the name is overwritten on the list's own object, so index 0
                // becomes 全真考试1 for every later reader.
                mExam.eName = "全真考试" + (eNo + 1);
            }
            return mExam;
        }

        /// <summary>
        /// 新增功能：设置单元测试；根据单元详细资料，获取考试
        /// </summary>
        public Examination GetExamByUnitDetail(UnitDetail uDetail)
        {
            Examination Exam0 = new Examination();
            Exam0.eNo = uDetail.uDNo;
            Exam0.eName = uDetail.uName;
            // The question count is the number of commas plus one, so "4,9,12" gives 3.
            Exam0.eNum = StringOper.AppearTimes(uDetail.uQNoList, ',') + 1;
            Exam0.eQNoList = uDetail.uQNoList;
            Exam0.eClassList = uDetail.uClass;

            QuesClass mQClass = QuesClassService.GetQuesClassInfoByClass(uDetail.uClass);
            // Only one score and one class are stored; CurPaperService pads both to cover every
            // question, and eTypeNum equal to eNum makes the whole paper a single section.
            Exam0.eValueList = mQClass.qScore.ToString();
            Exam0.eTime = mQClass.qTime;
            Exam0.eTypeList = mQClass.qClass;
            Exam0.eTypeNum = Exam0.eNum.ToString();
            return Exam0;
        }

        /// <summary>
        /// uClassList, uTypeNum and uValueList are read as parallel lists, with entry i of each
        /// describing the same class, so uTypeNum and uValueList need at least as many entries as
        /// uClassList.
        /// </summary>
        private Examination GetExamDataBySelf(int examNo)
        {
            List<string> uClassList = StringOper.StrToList(SysParaService.GetSysValue("uClassList"));
            List<string> uTypeNumList = StringOper.StrToList(SysParaService.GetSysValue("uTypeNum"));
            List<string> uValueList = StringOper.StrToList(SysParaService.GetSysValue("uValueList"));
            int userTime = StringOper.ObjectToInt(SysParaService.GetSysValue("uTime"));
            int kTotalNum = 0;

            string newQnoList = "";
            string newClassList = "";
            string newValueList = "";

            int curUserId = StringOper.ObjectToInt(CommonData.curUser.userNo);
            // For the random exam 200 the seed is the current millisecond, so repeated calls draw
            // different numbers.
            if (examNo == 200)
            {
                curUserId = DateTime.Now.Millisecond;
            }


            Random ran = new Random(curUserId);//按照用户的序号，计算题目

            for (int i = 0; i < uClassList.Count; i++)
            {
                string curClass = uClassList[i];
                int uTotalQNum = QuesClassService.GetQuesClassInfoByClass(curClass).qNumber;//此类的题库数
                int curTypeNum = StringOper.ObjectToInt(uTypeNumList[i]);//此类题目需要做的总数
                kTotalNum = kTotalNum + curTypeNum;
                for (int j = 0; j < curTypeNum; j++)
                {
                    // Picks are spread evenly: the step is the class's question count divided by
                    // the number needed, offset by the exam number and wrapped into 1..count. With
                    // 50 questions, 5 needed and exam 2, the numbers are 3, 13, 23, 33 and 43.
                    int curQNo = ((examNo) + j * (uTotalQNum / curTypeNum)) % uTotalQNum + 1;

                    // The random draw lies between 99 and 29938 and is then wrapped into 1..count.
                    if (examNo == 200) curQNo = ran.Next(99, 29939) % uTotalQNum + 1;

                    newQnoList = newQnoList + curQNo + ",";
                    newClassList = newClassList + curClass + ",";
                    newValueList = newValueList + uValueList[i] + ",";
                }
            }


            Examination mExam = new Examination();
            mExam.eNo = examNo;
            if (examNo == 200)
            {
                mExam.eName = "随机考试";
            }
            else
            {
                mExam.eName = "模拟考场" + (examNo + 1);
                if (CommonData.examType == examType.jiao)
                {
                    mExam.eName = "全真考试" + (examNo + 1);
                }
            }
            mExam.eNum = kTotalNum;
            // Each list was built with a trailing comma after every item, so the last comma is
            // removed here.
            mExam.eQNoList = newQnoList.DelRightChar(',');
            mExam.eClassList = newClassList.DelRightChar(',');
            mExam.eValueList = newValueList.DelRightChar(',');
            // uTime is multiplied by 60 here, while GetExamByUnitDetail copies the class's qTime
            // without scaling.
            mExam.eTime = 60 * userTime;
            // The whole paper is one section of class "R" holding every question, so
            // CurPaperService takes its section name from class "R".
            mExam.eTypeList = "R";
            mExam.eTypeNum = kTotalNum.ToString();
            mExam.eLastTime = "";
            mExam.eGoodScore = 0;
            mExam.eLastScore = 0;
            mExam.eDoTimes = 0;

            return mExam;

        }


    }

}
