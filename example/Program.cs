using System;
using System.Windows.Forms;
using BLL;
using Models;
using TDAL;

namespace BllExample
{
    /// <summary>
    /// Example of the BLL library: builds the paper of an exam, prepares its files, prints each
    /// question's title as Display renders it and grades an answer against the first question.
    /// Usage: BllExample.exe [exam number] [answer]
    /// </summary>
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            int eNo = args.Length > 0 ? int.Parse(args[0]) : 0;
            string answer = args.Length > 1 ? args[1] : "";

            new InitializationManager().LightInitSet();
            // The example keeps the questions' files in the program's tmp folder.
            CommonData.userPath = Application.StartupPath + "\\tmp\\";
            CommonData.AllQClassList = new QuesClassManager().GetQClassList();
            CommonData.AllExamList = new ExaminationService().GetExamListFromXml();

            Examination exam = new ExaminationService().GetExamByNo(eNo);
            if (exam == null)
            {
                Console.WriteLine("No exam " + eNo);
                return 1;
            }
            PaperManager paperManager = new PaperManager();
            paperManager.GetCurPaperDataList(exam);
            paperManager.initDataFile();
            Console.WriteLine(exam.eName + ": " + CommonData.curPaperList.Count + " questions");
            foreach (CurPaper q in CommonData.curPaperList)
            {
                Console.WriteLine((q.cNo + 1) + ". " + Display.InitRTFTitle(q, false, false));
            }

            bool right = PingRule.ComPare("#=", answer, CommonData.curPaperList[0].qStAnswer);
            Console.WriteLine("Answer " + answer + ": " + (right ? "right" : "wrong"));
            return 0;
        }
    }
}
