using Models;
using TDAL;
using Common;

namespace BLL
{
    public class InitOperationManager
    {
        /// <summary>
        /// Creates the folder of an operation question and copies its files there from
        /// dataPath\&lt;class&gt;\&lt;number&gt;\; returns how many (0 for a choice question).
        /// </summary>
        public int InitOperFile(CurPaper curPaper)
        {
            if (QuesClassService.IsChoiceQues(curPaper.qClass)) return 0;
            FileSystemOperation.CreateFolderIfNotExist(curPaper.oFilePath);
            if (curPaper.qFileList == null) return 0;
            string srcPath = CommonData.dataPath + curPaper.qClass + "\\" + curPaper.qNo + "\\";
            int num = 0;
            foreach (string file in curPaper.qFileList)
            {
                num += FileSystemOperation.CopyFileNum(srcPath + file, curPaper.oFilePath + file, "");
            }
            return num;
        }
    }
}
