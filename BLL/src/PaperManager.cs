/*
 * Loads the current paper into the shared CommonData state, prepares per-question files, and
 * stores or removes a question's sign by class. GetCurPaperDataList must run first, because
 * initDataFile walks the list that it loads.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Models;
using TDAL;
using Common;

namespace BLL
{
    /// <summary>
    /// 功能说明：npaper表的业务层
    /// </summary>
    public class PaperManager
    {
        public int GetCurPaperDataList(Examination parExamination)
        {
            CommonData.curPaperList = new CurPaperService().GetCurPaperNoDataList(parExamination);
            CommonData.isJieXi = false;
            CommonData.isJiaoJuan = false;
            // Times of 5 or less are replaced. An eTime of 3 becomes 60 and a typeTime of 0
            // becomes 30, while 90 stays 90.
            CommonData.remainingTime = parExamination.eTime;
            if (CommonData.remainingTime <= 5) { CommonData.remainingTime = 60; }
            CommonData.remainTypeTime = StringOper.ObjectToInt(SysParaManager.GetSysValue("typeTime"));
            if (CommonData.remainTypeTime <= 5) { CommonData.remainTypeTime = 30; }
            return CommonData.curPaperList.Count;
        }
        /// <summary>
        /// 会拖累速度
        /// </summary>
        public void initDataFile()
        {
            // A missing or empty list gets a single one-second wait, with no retry.
            if (CommonData.curPaperList == null || CommonData.curPaperList.Count < 1)
            {
                Thread.Sleep(1000);
            }
            // tmpString tracks progress: first the start tag, then 【cNo】 for each question whose
            // InitOperFile returned more than 0. At the end the finish tag replaces the whole
            // string.
            CommonData.tmpString = "[startdatafile]";
            // A list still not loaded after the wait has no files to prepare.
            foreach (CurPaper q in CommonData.curPaperList ?? new List<CurPaper>())
            {
                if (new InitOperationManager().InitOperFile(q) > 0)
                {
                    CommonData.tmpString += "【" + q.cNo + "】";
                }
            }
            CommonData.tmpString = "[finishdatafile]";
        }

        public static void SaveSignByClass(CurPaper objCurPaper)
        {
            if (objCurPaper.uSign == true)
            {
                QuesClassService.AddSignByClass(objCurPaper.qClass, objCurPaper.qNo.ToString());
            }
            else
            {
                QuesClassService.DelSignByClass(objCurPaper.qClass, objCurPaper.qNo.ToString());
            }
        }
    }
}
