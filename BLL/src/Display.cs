/*
 * Builds RTF documents for rich text boxes from exam text: a graded report, a question with its
 * choices, score and analysis, and text with bracketed colour tags. Each builder starts from
 * HeadRTF's font and colour table, escapes text through txtToRtf, and closes with "\cf0\par}".
 * When the result holds a "¤" picture marker, PICToRTF replaces each marker with picture RTF.
 * PicInitRTF makes that picture RTF by pasting an image through the clipboard into a hidden
 * RichTextBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using Models;
using System.IO;
using System.Windows.Forms;

namespace BLL
{
    public class Display
    {
        public static string Report2Rtf(string strTxt)
        {
            // Null or empty input returns an empty string, not an empty RTF document.
            if (strTxt == null || strTxt == "") { return ""; }
            string sParBreak = "\\par ";
            StringBuilder sRTF = new StringBuilder();
            sRTF.Append(HeadRTF("22", "288"));

            // The report is split into lines on '◎'. Each line's colour comes from its first
            // visible character: '√' selects table entry 2 (green), '×' selects entry 1 (red), and
            // anything else selects the default.
            List<string> lineList = StringOper.StrToList(strTxt, 0, '◎');
            foreach (string s in lineList)
            {
                // The appended space keeps Substring from throwing on a blank line, and such a
                // line gets the default colour.
                string sSign = (s.Trim() + " ").Substring(0, 1);//2012-06-16变成空格
                switch (sSign)
                {
                    case "√":
                        sRTF.Append("\\cf2 ");
                        break;
                    case "×":
                        sRTF.Append("\\cf1 ");
                        break;
                    default:
                        sRTF.Append("\\cf0 ");
                        break;
                }
                sRTF.Append(txtToRtf(s) + sParBreak);
            }
            string sReTxt = sRTF.ToString();
            if (sReTxt.Contains("¤"))
            {
                return PICToRTF(sReTxt) + "\\cf0\\par}";
            }
            return sReTxt + "\\cf0\\par}";
        }

        public static string InitRTFTitle(CurPaper iQuestion, bool isPing, bool isDisplayAns)
        {
            string sParBreak = "\\par ";
            StringBuilder sRTF = new StringBuilder();
            sRTF.Append(HeadRTF());
            // Each pass turns a pair of backslashes into one, so a run of four becomes two after
            // the first pass and one after the second.
            string sTitle = iQuestion.qTitle.Replace("\\\\", "\\");
            sTitle = sTitle.Replace("\\\\", "\\");
            sRTF.Append(txtToRtf(sTitle) + sParBreak);
            // qClass must not be empty, or Substring(0, 1) throws. Classes starting with A or B
            // list four choices, and C shows two fixed right/wrong options.
            if (iQuestion.qClass.Substring(0, 1) == "A" || iQuestion.qClass.Substring(0, 1) == "B")
            {
                sRTF.Append("[A].");
                sRTF.Append(txtToRtf(iQuestion.choiceA) + sParBreak);
                sRTF.Append("[B].");
                sRTF.Append(txtToRtf(iQuestion.choiceB) + sParBreak);
                sRTF.Append("[C].");
                sRTF.Append(txtToRtf(iQuestion.choiceC) + sParBreak);
                sRTF.Append("[D].");
                sRTF.Append(txtToRtf(iQuestion.choiceD) + sParBreak);
            }//end of :if (iQuestion.qClass.Substring(0, 1) == "A"...
            if (iQuestion.qClass.Substring(0, 1) == "C")
            {
                sRTF.Append("[A].正确" + sParBreak);
                sRTF.Append("[B].错误" + sParBreak);
            }
            if (isPing)
            {
                string sScore = iQuestion.uScore.ToString();
                // Backslashes are doubled here and braces escaped below, once each.
                string sRevInfo = iQuestion.uErrInfo ?? "";
                sRevInfo = sRevInfo.Replace("\\", "\\\\");
                // The marks become colour words only after the doubling. The text is then escaped
                // with txtToRtfNoGang rather than txtToRtf, so the inserted "\cf1 " and "\cf2 "
                // stay control words instead of being doubled into plain text.
                sRevInfo = sRevInfo.Replace("×", "\\cf1 ");
                sRevInfo = sRevInfo.Replace("√", "\\cf2 ");
                sRevInfo = txtToRtfNoGang(sRevInfo);
                sRTF.Append("\\cf3 " + sParBreak);
                sRTF.Append("【评分详情】" + sParBreak);
                // cNo counts from zero, so the question with cNo 0 is shown as number 1.
                sRTF.Append("第" + (iQuestion.cNo + 1) + "题得分：" + sScore + sParBreak
                    + sRevInfo + sParBreak);
            }
            if (isDisplayAns)
            {
                sRTF.Append("\\cf2 " + sParBreak + "试题解析\\cf4 " + sParBreak);
                sRTF.Append(txtToRtf(iQuestion.qAnalysis));
            }
            string sReTxt = sRTF.ToString();
            if (sReTxt.Contains("¤"))
            {
                return PICToRTF(sReTxt) + "\\cf0\\par}";
            }
            return sReTxt + "\\cf0\\par}";
        }

        /// <summary>
        /// Bracket tags map to entries in HeadRTF's colour table. txtToRtf runs once, after the
        /// tags are replaced, so "[red]" becomes "\cf1 ", then "\\cf1 ", and the final Replace
        /// restores "\cf1 ".
        /// </summary>
        public string txtIniToRtf(string txtIni, string fontSize = "18", string rowDis = "288")
        {
            // Unlike the static builders, only null returns an empty string here. An empty input
            // still produces a complete, empty document.
            if (txtIni == null) { return ""; }
            StringBuilder sRTF = new StringBuilder();
            sRTF.Append(HeadRTF(fontSize, rowDis));
            string txt = txtIni;
            txt = txt.Replace("[red]", "\\cf1 ");
            txt = txt.Replace("[green]", "\\cf2 ");
            txt = txt.Replace("[dred]", "\\cf3 ");
            txt = txt.Replace("[blue]", "\\cf4 ");
            txt = txt.Replace("[gray]", "\\cf5 ");
            txt = txt.Replace("[/red]", "\\cf0 ");
            txt = txt.Replace("[/green]", "\\cf0 ");
            txt = txt.Replace("[/dred]", "\\cf0 ");
            txt = txt.Replace("[/blue]", "\\cf0 ");
            txt = txt.Replace("[/gray]", "\\cf0 ");
            txt = txtToRtf(txt);
            txt = txt.Replace("\\\\cf", "\\cf");
            sRTF.Append(txt);
            sRTF.Append("\\cf0\\par}");

            return sRTF.ToString();
        }
        private static string PicInitRTF(string picFile)
        {
            if (picFile == null) { return ""; }
            // The clipboard is cleared and then overwritten with the picture, so whatever was
            // copied before is replaced. WinForms clipboard calls need an STA thread.
            Clipboard.Clear();
            string strPath = Models.CommonData.dataPath + "zxrditdata\\";
            string sPicFile = strPath + picFile + ".rar";
            // A missing picture file is fetched by FTP only when applySer found a teacher server.
            // In every case GetPic is called next.
            if (File.Exists(sPicFile) == false)
            {
                if (Models.CommonData.isSerTeacher)
                {
                    WebDown.downFileByFtp(
                        Models.CommonData.teacherFtpUrl + "zxrddata/zxrditdata/" + picFile + ".rar",
                        sPicFile);
                }
            }
            Clipboard.SetDataObject(
                Models.CommonData.GetPic(picFile, strPath, ".rar"));
            // Pasting into a throwaway RichTextBox makes the control produce RTF for the image.
            // GetMidStr takes the part between "{\pict\" and "\par}", and PICToRTF writes the
            // "{\pict\" prefix back in front.
            RichTextBox rtb = new RichTextBox();
            rtb.Paste();
            string soRTF = Common.StringOper.DelCtrlChar(rtb.Rtf);
            rtb.Dispose();
            return Common.StringOper.GetMidStr(soRTF, "{\\pict\\", @"\par}");
        }
        private static string PICToRTF(string picTxt)
        {
            if (picTxt == null) { return ""; }
            StringBuilder oRTF = new StringBuilder();
            string iTmpStr1, sTmp;
            string reStr = picTxt;
            // A marker is '¤' followed by a letter and a six-character picture name. The text
            // before the marker is copied unchanged, the seven characters after '¤' are consumed,
            // and the loop continues on the rest.
            int iPLoc = havePicSign(reStr);
            while (iPLoc >= 0)
            {
                iTmpStr1 = reStr.Substring(0, iPLoc);
                oRTF.Append(iTmpStr1);
                iTmpStr1 = reStr.Substring(iPLoc + 1);
                // A marker needs at least seven characters after '¤', or Substring throws.
                sTmp = iTmpStr1.Substring(1, 6);
                // An 'N' marker places the picture inline. 'L' and 'M' markers surround it with
                // paragraph breaks.
                if (iTmpStr1.Substring(0, 1) == "N")
                {
                    oRTF.Append("{\\pict\\" + PicInitRTF(sTmp));
                }
                else
                {
                    oRTF.Append("\\par {\\pict\\" + PicInitRTF(sTmp) + "\\par");
                }
                reStr = iTmpStr1.Substring(7);
                iPLoc = havePicSign(reStr);
            }
            oRTF.Append(reStr);
            oRTF.Append(@"\pard\lang2052");
            return oRTF.ToString();
        }
        private static int havePicSign(string picStr)
        {
            // Returns the lowest position of any of the three markers, or -1 when none is present.
            // Example: in "ab¤Nxxxxxx¤Lyyyyyy" the N marker at 2 wins over the L marker at 10.
            if (picStr == null) { return -1; }
            int i1 = picStr.IndexOf("¤L");
            int i2 = picStr.IndexOf("¤N");
            int i3 = picStr.IndexOf("¤M");
            int iReLoc = -1;
            if (i1 >= 0) { iReLoc = i1; }
            if (i2 >= 0)
            {
                if (i2 < iReLoc || iReLoc == -1)
                {
                    iReLoc = i2;
                }
            }
            if (i3 >= 0)
            {
                if (i3 < iReLoc || iReLoc == -1)
                {
                    iReLoc = i3;
                }
            }
            return iReLoc;
        }

        private static string txtToRtf(string txt)
        {
            if (txt == null) { return ""; }
            // Backslashes are doubled before braces are escaped. In the other order, the backslash
            // added before each brace would be doubled too, and the brace would be left unescaped.
            return txtToRtfNoGang(txt.Replace("\\", "\\\\"));
        }
        private static string txtToRtfNoGang(string txt)
        {
            if (txt == null) { return ""; }
            // '◎' marks a line break. The last Replace turns a doubled "\\par " back into a
            // paragraph break, so a "\par " in the source text survives txtToRtf's doubling.
            return txt.Replace("{", @"\{").Replace("}", @"\}")
                .Replace("◎", @"\par ").Replace(@"\\par ", @"\par ");
        }

        private static string HeadRTF(string fontSize = "22", string rowDis = "288")
        {
            StringBuilder sRTF = new StringBuilder();
            // The leading ';' in the colour table makes entry 0 the default colour. Entries 1 to 5
            // are red, green, a dark red, blue and a near-black gray, and these are the \cf
            // numbers used throughout this class.
            sRTF.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fprq2\fcharset134 \'cb\'ce\'cc\'e5;}}");
            sRTF.Append(@"{\colortbl ;\red255\green0\blue0;\red0\green128\blue0;\red196\green41\blue57;\red0\green140\blue210;\red20\green20\blue20;}");
            // \fs counts half-points, so "22" gives 11-point text. \sl with \slmult1 counts 240ths
            // of a line, so "288" gives 1.2-line spacing.
            sRTF.Append(@"\viewkind4\uc1\pard\sl" + rowDis + @"\slmult1\lang2052\f0\fs" + fontSize + " ");
            return sRTF.ToString();
        }

    }
}
