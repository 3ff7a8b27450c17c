/*
 * Grades one answer against an expected answer under a rule code, such as containment, equality,
 * numeric tolerance, counted keywords, occurrence counts or colour closeness. ComPare first
 * normalises both texts by removing line breaks, trimming and lower-casing them, then reads them
 * as numbers. It splits a "low::high" range or a "value##tolerance" pair, then runs the rule for
 * the code. EU calls ComPare again for each of its two halves, and ColorIsRight and DelSheetName
 * serve the colour and sheet-name rules.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BLL
{
    public class PingRule
    {
        public static bool ComPare(string compType, string uData, string aData)
        {
            bool reBool = false;
            string sUAnswer;
            if (string.IsNullOrEmpty(uData))
            {
                // A null or empty answer becomes a sentinel, and a whitespace-only answer becomes
                // a second sentinel below, so the text tests don't compare against empty text.
                // Example: "  " trims to "" and becomes "uAnwserIsSpace".
                sUAnswer = "uAnwserIsSpaceOrNull";
                // The rules that read the raw answer treat a null answer as an empty one.
                uData = "";
            }
            else
            {
                sUAnswer = Common.StringOper.DelEnterLine(uData).Trim();
            }
            // This prefix check runs before lower-casing, so it is case-sensitive. It fails every
            // rule, including the negative ones such as "!=" and "!>".
            if (sUAnswer.IndexOf("Gallaro_Nofile_") == 0)
            {
                //文件名不对
                return reBool;
            }
            if (sUAnswer == "")
                sUAnswer = "uAnwserIsSpace";
            string sQAnswer = Common.StringOper.DelEnterLine(aData).Trim();
            sUAnswer = sUAnswer.ToLower();
            bool bNumber = Common.DataValidate.IsNumber(sUAnswer);
            sQAnswer = sQAnswer.ToLower();
            int iTmp;
            // bNumber is taken on the lowered answer and gates every numeric rule below.
            double dUData = Common.StringOper.ObjectToNum(sUAnswer);
            double dQData = Common.StringOper.ObjectToNum(sQAnswer);
            //任意+-偏差数
            double dQDataHigh = dQData;
            string strFQData = sQAnswer;
            string sRDataAny = sQAnswer;
            //1200::1300,aa##10
            if (sQAnswer.IndexOf("::") > 0)
            {
                // The "::" form is tried first and needs text before the separator. Example:
                // "1200::1300" gives low 1200 and high 1300, and "100##5" gives low 95 and high
                // 105. Without either form, low and high are both the whole value.
                strFQData = Common.StringOper.GetLeftStr(sQAnswer, "::");
                sRDataAny = Common.StringOper.GetRightStr(sQAnswer, "::");
                dQData = Common.StringOper.ObjectToNum(strFQData);
                dQDataHigh = Common.StringOper.ObjectToNum(sRDataAny);
            }
            else if (sQAnswer.IndexOf("##") > 0)
            {
                strFQData = Common.StringOper.GetLeftStr(sQAnswer, "##");
                sRDataAny = Common.StringOper.GetRightStr(sQAnswer, "##");
                dQData = Common.StringOper.ObjectToNum(strFQData) - Common.StringOper.ObjectToNum(sRDataAny);
                dQDataHigh = Common.StringOper.ObjectToNum(strFQData) + Common.StringOper.ObjectToNum(sRDataAny);
            }
            double dDif1;
            double dDif2;
            int icount;
            int iAppearTimes;
            switch (compType)
            {
                // The containment rules test the answer against the expected text: -> means
                // contains, !> means lacks, L> means starts with, and R> means ends with. The '<'
                // forms swap the two roles.
                case "->"://包含规则
                    if (sUAnswer.IndexOf(sQAnswer) >= 0)
                    {
                        //包含
                        reBool = true;
                    }
                    break;
                case "!>":
                    if (sUAnswer.IndexOf(sQAnswer) < 0)
                    {
                        //不包含
                        reBool = true;
                    }
                    break;
                case "L>":
                    if (sUAnswer.IndexOf(sQAnswer) == 0)
                    {
                        //左边包含
                        reBool = true;
                    }
                    break;
                case "R>":
                    // The rule passes only when the last occurrence of the answer starts at the
                    // length difference, which means the candidate's text ends with it.
                    icount = sUAnswer.Length - sQAnswer.Length;
                    if (icount >= 0) { if (sUAnswer.LastIndexOf(sQAnswer) - icount == 0)reBool = true; };
                    break;
                case "<-"://被包含规则
                    if (sQAnswer.IndexOf(sUAnswer) >= 0)
                    {
                        //包含
                        reBool = true;
                    }
                    break;
                case "<!":
                    if (sQAnswer.IndexOf(sUAnswer) < 0)
                    {
                        //不包含
                        reBool = true;
                    }
                    break;
                case "<L":
                    if (sQAnswer.IndexOf(sUAnswer) == 0)
                    {
                        //左边包含
                        reBool = true;
                    }
                    break;
                // Mirrors R>: the rule passes when the expected text ends with the answer.
                // Example: expected "abcxyz" and answer "xyz" give a difference of 3 and a last
                // match at 3.
                case "<R":
                    icount = sQAnswer.Length - sUAnswer.Length;
                    if (icount >= 0) { if (sQAnswer.LastIndexOf(sUAnswer) - icount == 0)reBool = true; };
                    break;
                case "!=":
                    if (sUAnswer != sQAnswer)
                        reBool = true;
                    break;
                case "==":
                    // Unlike the other text rules, "==" and the default case compare the raw
                    // answers trimmed only, so case and line breaks count.
                    if (uData.Trim() == aData.Trim())
                        reBool = true;
                    break;
                case "#=":
                    // Half-width and full-width yen signs are made equal. The texts then match
                    // ignoring case, or, failing that, with spaces removed.
                    sUAnswer = sUAnswer.Replace("¥", "￥");
                    sQAnswer = sQAnswer.Replace("¥", "￥");
                    if (string.Compare(sUAnswer, sQAnswer, true) == 0)
                    {
                        reBool = true;
                    }
                    else if (string.Compare(
                        Common.StringOper.DelSpace(sUAnswer),
                        Common.StringOper.DelSpace(sQAnswer),
                        true) == 0)
                    {
                        reBool = true;
                    }
                    break;
                case "=2":
                    // Passes when the answer equals either side of the "::" or "##" split,
                    // ignoring case, and on a second try also ignoring spaces.
                    if (string.Compare(sUAnswer, strFQData, true) == 0)
                    {
                        reBool = true;
                    }
                    if (string.Compare(sUAnswer, sRDataAny, true) == 0)
                    {
                        reBool = true;
                    }
                    if (string.Compare(
                        Common.StringOper.DelSpace(sUAnswer),
                        Common.StringOper.DelSpace(strFQData),
                        true) == 0)
                    {
                        reBool = true;
                    }
                    if (string.Compare(
                        Common.StringOper.DelSpace(sUAnswer),
                        Common.StringOper.DelSpace(sRDataAny),
                        true) == 0)
                    {
                        reBool = true;
                    }
                    break;
                case "N=":
                case "N2":
                    // Every numeric rule returns false when the answer is not a number. N= needs
                    // an exact match with the low or the high value.
                    if (!bNumber) return false;
                    if (dUData == dQData || dUData == dQDataHigh)
                    {
                        reBool = true;
                    }
                    break;
                case "D=":
                case "D2":
                    if (!bNumber) return false;
                    // Passes when the answer is within 10 and within 1% of either bound. A zero
                    // bound falls back to the answer as divisor, and to 100 when both are zero.
                    // Example: expected 200 and answer 201 give 1 / 200 = 0.005 and pass; 203
                    // gives 0.015 and fails.
                    double dDenom = dQData;
                    //2011-07-28:修改除0的错误提示
                    if (dDenom == 0) { dDenom = dUData; }
                    if (dDenom == 0) { dDenom = 100; }
                    dDif1 = Math.Abs(dUData - dQData);
                    if (dDif1 < 10 && (dDif1 / Math.Abs(dDenom)) < 0.01)
                    {
                        reBool = true;
                    }
                    dDenom = dQDataHigh;
                    //2011-07-28:修改除0的错误提示
                    if (dDenom == 0) { dDenom = dUData; }
                    if (dDenom == 0) { dDenom = 100; }
                    dDif2 = Math.Abs(dUData - dQDataHigh);
                    if (dDif2 < 10 && (dDif2 / Math.Abs(dDenom)) < 0.01)
                    {
                        reBool = true;
                    }
                    break;
                case "M=":
                case "M2":
                    if (!bNumber) return false;
                    // Same as D= with looser limits: under 50 and under 5%. Example: expected 500
                    // and answer 520 give 20 / 500 = 0.04 and pass.
                    double dDenom2 = dQData;
                    //2011-07-28:修改除0的错误提示
                    if (dDenom2 == 0) { dDenom2 = dUData; }
                    if (dDenom2 == 0) { dDenom2 = 100; }
                    dDif1 = Math.Abs(dUData - dQData);
                    if (dDif1 < 50 && (dDif1 / Math.Abs(dDenom2)) < 0.05)
                    {
                        reBool = true;
                    }
                    dDenom2 = dQDataHigh;
                    //2011-07-28:修改除0的错误提示
                    if (dDenom2 == 0) { dDenom2 = dUData; }
                    if (dDenom2 == 0) { dDenom2 = 100; }
                    dDif2 = Math.Abs(dUData - dQDataHigh);
                    if (dDif2 < 50 && (dDif2 / Math.Abs(dDenom2)) < 0.05)
                    {
                        reBool = true;
                    }
                    break;
                case "<>":
                    if (!bNumber) return false;
                    // An inclusive range between low and high. When no range was written, only the
                    // exact value passes. >= and <= use the low value only.
                    if (dUData >= dQData && dUData <= dQDataHigh)
                    {
                        reBool = true;
                    }
                    break;
                case ">=":
                    if (!bNumber) return false;
                    if (dUData >= dQData)
                    {
                        reBool = true;
                    }
                    break;
                case "<=":
                    if (!bNumber) return false;
                    if (dUData <= dQData)
                    {
                        reBool = true;
                    }
                    break;
                case "FE":
                    // Both sides lose their bracketed part, any "[]" left behind and every "$"
                    // before they are compared.
                    if (DelSheetName(sUAnswer) == DelSheetName(sQAnswer))
                    {
                        reBool = true;
                    }
                    break;
                case "E1":
                case "E2":
                case "E3":
                case "E4":
                case "E5":
                case "E6":
                case "E7":
                case "E8":
                case "E9":
                case "F1":
                case "F2":
                case "F3":
                case "F4":
                case "F5":
                case "F6":
                case "F7":
                case "F8":
                case "F9":
                case "G1":
                case "G2":
                case "G3":
                case "G4":
                case "G5":
                case "G6":
                    // The digit after the letter is the required count, and the expected text is
                    // split on '~'. E looks for each part as it is, F with spaces removed, and G
                    // works like F on the original-case texts. Example: "E2" with parts
                    // "sum~avg~max" and answer "=sum(a1)+avg(b1)" finds 2 parts and passes.
                    iTmp = Convert.ToInt16(compType.Substring(1, 1));
                    string sType = compType.Substring(0, 1);
                    int iIndex = 0;
                    List<string> cTmpList = Common.StringOper.StrToList(sQAnswer, 0, '~');
                    if (sType == "G")
                    {
                        cTmpList = Common.StringOper.StrToList(
                            Common.StringOper.DelEnterLine(aData), 0, '~');
                        sUAnswer = Common.StringOper.DelEnterLine(uData).Trim();
                    }
                    foreach (string s in cTmpList)
                    {
                        if (sType == "E")
                        {
                            if (sUAnswer.IndexOf(s) >= 0)
                            {
                                iIndex += 1;
                            }
                        }
                        else
                        {
                            if (Common.StringOper.DelSpace(sUAnswer).IndexOf(
                                Common.StringOper.DelSpace(s)) >= 0)
                            {
                                iIndex += 1;
                            }
                        }
                    }
                    if (iIndex >= iTmp)
                    {
                        reBool = true;
                    }
                    break;
                case "U>":
                    int iUIndex = 0;
                    // Passes only when none of the '~' parts appears in the answer.
                    foreach (string s in Common.StringOper.StrToList(sQAnswer, 0, '~'))
                    {
                        if (sUAnswer.IndexOf(s) >= 0)
                        {
                            iUIndex += 1;
                        }
                    }
                    if (iUIndex == 0)
                    {
                        reBool = true;
                    }
                    break;
                case "EU":
                    // aData has the form "parts##forbidden": the answer must hold at least one
                    // left part and none of the right ones. The raw texts are passed, so each
                    // recursive call normalises them again.
                    string sE = Common.StringOper.GetLeftStr(aData, "##");
                    reBool = ComPare("E1", uData, sE);
                    if (reBool)
                    {
                        string sU = Common.StringOper.GetRightStr(aData, "##");
                        reBool = ComPare("U>", uData, sU);
                    }
                    break;
                case "A1":
                case "A2":
                case "A3":
                case "A4":
                case "A5":
                case "A6":
                case "A7":
                case "A8":
                case "A9":
                case "B1":
                case "B2":
                case "B3":
                case "B4":
                case "B5":
                case "B6":
                case "B7":
                case "B8":
                case "B9":
                case "C1":
                case "C2":
                case "C3":
                case "C4":
                case "C5":
                case "C6":
                case "C7":
                case "C8":
                case "C9":
                    iTmp = Convert.ToInt16(compType.Substring(1, 1));
                    // AppearTimes counts the expected text in the answer. A needs exactly the
                    // digit, B at least the digit, and C at most the digit. Example: three
                    // occurrences pass B2 and C3 but fail A2.
                    iAppearTimes = Common.StringOper.AppearTimes(sUAnswer, sQAnswer);

                    string sTypeAbc = compType.Substring(0, 1);
                    if (sTypeAbc == "A" && iTmp == iAppearTimes)
                    {
                        reBool = true;
                    }
                    if (sTypeAbc == "B" && iTmp <= iAppearTimes)
                    {
                        reBool = true;
                    }
                    if (sTypeAbc == "C" && iTmp >= iAppearTimes)
                    {
                        reBool = true;
                    }
                    break;
                case "CR":
                    // CR allows a difference of 16 per colour channel and CS allows 3. CM tries
                    // each '~' colour with a tolerance of 2 and returns at the first match.
                    reBool = ColorIsRight(sUAnswer, sQAnswer, 16);
                    break;
                case "CS":
                    reBool = ColorIsRight(sUAnswer, sQAnswer, 3);
                    break;
                case "CM":
                    foreach (string sD in Common.StringOper.StrToList(sQAnswer, 0, '~'))
                    {
                        if (ColorIsRight(sUAnswer, sD, 2))
                        {
                            return true;
                        }
                    }
                    break;
                case "T=":
                    // T= leaves the result false.
                    break;
                default:
                    if (uData.Trim() == aData.Trim())
                        reBool = true;
                    break;
            }//end of switch (compType)
            return reBool;
        }
        private static bool ColorIsRight(string userData, string answerData, int accuracy)
        {
            bool reBool = false;
            // The padding keeps Substring from throwing on short text, and only the first six hex
            // digits count. Two empty inputs pad to aa and bb, which are 170 and 187, a difference
            // of 17, so they fail even at a tolerance of 16. Example: "ff0000" against "f00a00"
            // differs by 15 and 10, so CR passes and CS fails.
            string s6A = userData + "aaaaaa";
            string s6B = answerData + "bbbbbb";
            int iR1 = Common.BinConversion.Hex2Dec(s6A.Substring(0, 2));
            int iG1 = Common.BinConversion.Hex2Dec(s6A.Substring(2, 2));
            int iB1 = Common.BinConversion.Hex2Dec(s6A.Substring(4, 2));
            int iR2 = Common.BinConversion.Hex2Dec(s6B.Substring(0, 2));
            int iG2 = Common.BinConversion.Hex2Dec(s6B.Substring(2, 2));
            int iB2 = Common.BinConversion.Hex2Dec(s6B.Substring(4, 2));
            if (Math.Abs(iR1 - iR2) <= accuracy && Math.Abs(iG1 - iG2) <= accuracy
                && Math.Abs(iB1 - iB2) <= accuracy)
            {
                reBool = true;
            }
            return reBool;
        }

        private static string DelSheetName(string sheetStr)
        {
            // A bracketed part is removed from the text, then any "[]" and every "$". If GetMidStr
            // gives the text between the brackets, "[book1]sheet1!$a$1" becomes "sheet1!a1".
            string strMid = Common.StringOper.GetMidStr(sheetStr, "[", "]");
            string reStr;
            if (strMid != sheetStr)
            {
                reStr = sheetStr.Replace(strMid, "");
            }
            else
            {
                reStr = sheetStr;
            }
            reStr = reStr.Replace("[]", "");
            reStr = reStr.Replace("$", "");
            return reStr;
        }

        public static string MyDesin(string oStr)
        {
            // Returns the input only when the file 288886.rar in ksdataPath reads exactly as a
            // fixed word. Otherwise it returns an empty string.
            if (Common.FileSystemOperation.ReadSingleFile(
                Models.CommonData.ksdataPath + "288886.rar", "GB2312")
                == "sample-unlock-word")
            {
                return oStr;
            }
            else
            {
                return "";
            }
        }
    }
}
