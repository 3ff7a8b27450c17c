/*
 * Turns scoring-rule text into PingFenItem objects, and reads the current value of a file or
 * folder under a property code. GetPingItemListByStr cuts the whole rule string at a separator and
 * hands each piece to GetPingOneItem, which splits it on commas into seven fields.
 * GetFileInitValue chooses how to read a path from its code: folders, text, pictures, archives and
 * .docx files, the last through GetDocxTxt.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// 评分方法
    /// </summary>
    public class PingFenItem
    {
        //'编号
        public string pNo { get; set; } = "";
        //'比对类型
        public string pCompareType { get; set; } = "";
        //'范围
        public string pRange { get; set; } = "";
        //'属性
        public string pProperty { get; set; } = "";
        //'描述
        public string pDescribe { get; set; } = "";
        //'答案
        public string pAnswer { get; set; } = "";
        //'分值
        public int pValue { get; set; }
        public static List<Models.PingFenItem> GetPingItemListByStr(string PingItemStr, char split = '◎')
        {
            List<Models.PingFenItem> myList = new List<PingFenItem>();
            List<string> tList = Common.StringOper.StrToList(PingItemStr, 0, split);
            foreach (string tItem in tList)
            {
                // Pieces whose trimmed length is 0 or 1 are skipped, so stray separators add no
                // item; the untrimmed piece is what gets parsed.
                if (tItem.Trim().Length > 1)
                {
                    myList.Add(Models.PingFenItem.GetPingOneItem(tItem));
                }
            }
            return myList;
        }
        /// <summary>
        /// Fields are read in the order number, value, compare type, range, property, description,
        /// answer, which is not the order the properties are declared in. Example:
        /// "3,5,EQ,A1,TXT,abc,x,y" gives pNo "3", pValue from "5", pCompareType "EQ", pRange "A1",
        /// pProperty "TXT" and pDescribe "abc". The answer is taken from everything after the sixth
        /// comma, so an answer may contain commas.
        /// </summary>
        public static PingFenItem GetPingOneItem(string originalItem)
        {
            Models.PingFenItem pItem = new PingFenItem();

            int tstart, tend;
            // Six commas are appended so that each of the six IndexOf calls finds a comma even
            // when the item has fewer fields. For example, "7" becomes "7,,,,,,", pNo is "7", the
            // middle fields are empty and the answer substring starts at the end, so it is empty.
            // Without the padding, a missing comma makes IndexOf return -1 and Substring throw.
            string tStrPadded = originalItem + ",,,,,,";
            tstart = 0;
            tend = tStrPadded.IndexOf(',', tstart);
            //'第一个编号
            pItem.pNo = tStrPadded.Substring(tstart, tend - tstart);

            tstart = tend + 1;
            tend = tStrPadded.IndexOf(',', tstart);
            pItem.pValue = Common.StringOper.ObjectToInt(tStrPadded.Substring(tstart, tend - tstart));
            tstart = tend + 1;
            tend = tStrPadded.IndexOf(',', tstart);
            pItem.pCompareType = tStrPadded.Substring(tstart, tend - tstart);
            tstart = tend + 1;
            tend = tStrPadded.IndexOf(',', tstart);
            pItem.pRange = tStrPadded.Substring(tstart, tend - tstart);
            tstart = tend + 1;
            tend = tStrPadded.IndexOf(',', tstart);
            pItem.pProperty = tStrPadded.Substring(tstart, tend - tstart);
            tstart = tend + 1;
            tend = tStrPadded.IndexOf(',', tstart);
            pItem.pDescribe = tStrPadded.Substring(tstart, tend - tstart);
            tstart = tend + 1;
            // The last field keeps the padding commas at its end, and DelRightChar is then given
            // ',' to work on that tail.
            pItem.pAnswer = Common.StringOper.DelRightChar(tStrPadded.Substring(tstart), ',');
            return pItem;
        }

        /// <summary>
        /// 按属性及文件名 取得初始值
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="propertyname0"></param>
        /// <returns></returns>
        public string GetFileInitValue(string fileName, string propertyname0)
        {
            string backResult = "NOFILE";
            // The code is trimmed and upper-cased, so "fold" or " Txt " match the cases below. An
            // unknown code falls to the default branch.
            string pType = propertyname0.Trim().ToUpper();

            //是否为目录
            if (pType == "FOLD")
            {
                // Folders are tested before the file check, because File.Exists is false for a
                // directory. This branch answers "1" or "0" and never "NOFILE".
                if (System.IO.Directory.Exists(fileName))
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }

            //文件不存在
            if (!System.IO.File.Exists(fileName))
            {
                // Every other code on a missing path returns "NOFILE" here, so the reading
                // branches run only on files that exist.
                return backResult;
            }

            switch (pType)
            {
                //是否退出
                case "EXIT":
                    // EXIT reports only that the file exists.
                    backResult = "1";
                    break;
                //文本文件 带A为累加 不带A不累加
                case "TXT":
                // The A and non-A codes share one branch here, and both read the file as GB2312
                // text.
                case "TXTA":
                    backResult = Common.FileSystemOperation.ReadMultiFileToStr(fileName, "GB2312", "");
                    break;
                //图片文件
                case "PIC":
                case "PICA":
                    backResult = new Common.FileSystemOperation().GetPicSizeStr(fileName);
                    break;
                //压缩包文件
                case "RAR":
                case "RARA":
                    backResult = new Common.FileSystemOperation().GetFileSize(fileName);
                    break;
                //Word2007文件
                case "DOCX":
                    // Only DOCX goes through GetDocxTxt; any other code, such as DOC, falls to the
                    // default plain GB2312 read.
                    backResult = GetDocxTxt(fileName);
                    break;
                default:
                    backResult = Common.FileSystemOperation.ReadSingleFile(fileName, "GB2312");
                    break;
            }

            return backResult;
        }

        /// <summary>
        /// Reads the body text of a .docx by unpacking a copy of it as a zip and reading
        /// word/document.xml, the part that holds the document body in Office Open XML. Returns ""
        /// when the file is missing.
        /// </summary>
        private string GetDocxTxt(string docFileName0)
        {
            if (!System.IO.File.Exists(docFileName0))
            {
                return "";
            }
            // The copy goes beside the original with .tmp appended. File.Copy is called without
            // overwrite, so an existing file of that name makes it throw.
            string tmpFile = docFileName0 + ".tmp";
            System.IO.File.Copy(docFileName0, tmpFile);
            string UnZipPath = System.IO.Path.GetDirectoryName(tmpFile);
            // The unzip folder sits beside the copy and is named DOCX plus the current minutes and
            // seconds and InitRandNum(15). It uses forward slashes and ends with a slash, so
            // word/document.xml can be appended directly.
            UnZipPath = UnZipPath.Replace("\\", "/") + "/DOCX" +
                    System.DateTime.Now.ToString("mmss") + Common.StringOper.InitRandNum(15) + "/";
            Common.FileSystemOperation fh = new Common.FileSystemOperation();
            string fileContent;
            try
            {
                fh.UnZipFile(tmpFile, UnZipPath);

                // If unzipping or reading throws, the exception leaves the method once the finally
                // block has run, so fileContent is returned only when it was set.
                fileContent = Common.XMLHelper.ReadNodeText(Common.XMLHelper.GetRootNodeByFile(UnZipPath + "word/document.xml"), "");
            }
            finally
            {
                // Both the copy and the unzip folder are deleted after reading, or after a failed
                // read, so each call starts clean.
                Common.FileSystemOperation.DeleteFile(tmpFile);
                Common.FileSystemOperation.DeleteFile(UnZipPath);
            }

            return fileContent;
        }
    }
}
