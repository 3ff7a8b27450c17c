/*
 * Static string helpers. They convert objects to text or numbers, giving "" or 0 instead of
 * throwing, and cut text around separators. They also count occurrences, strip line breaks, spaces
 * and control characters, and build random digit strings from one shared generator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Common
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public static class StringOper
    {
        /// <summary>
        /// One generator is shared, so calls made in quick succession do not repeat the same
        /// digits; InitRandNum locks it because Random is not thread-safe.
        /// </summary>
        private static readonly Random rand = new Random();

        /// <summary>
        /// Pieces of s split on split, empty pieces kept, from index start on; null gives none.
        /// </summary>
        public static List<string> StrToList(string s, int start = 0, char split = ',')
        {
            List<string> list = new List<string>();
            if (s == null) return list;
            string[] pieces = s.Split(split);
            // Pieces before start are skipped, and a start past the end gives an empty list.
            // Example: "a,,b" with start 1 gives "" and "b".
            for (int i = start; i < pieces.Length; i++)
            {
                list.Add(pieces[i]);
            }
            return list;
        }

        public static int ObjectToInt(object obj)
        {
            // The cast truncates toward zero, so "3.9" gives 3 and "-2.5" gives -2; text that is
            // not a number gives 0.
            return (int)ObjectToNum(obj);
        }

        public static double ObjectToNum(object obj)
        {
            double num;
            // Surrounding spaces are trimmed and '.' is the decimal point whatever the locale;
            // null, DBNull and unparsable text all give 0.
            if (double.TryParse(ObjectToString(obj).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return num;
            return 0;
        }

        public static string ObjectToString(object obj)
        {
            if (obj == null || obj == DBNull.Value) return "";
            // The invariant culture keeps 1.5 from being written as "1,5" on machines that use a
            // comma as the decimal separator.
            return Convert.ToString(obj, CultureInfo.InvariantCulture);
        }

        public static string DelRightChar(this string s, char c)
        {
            if (s == null) return "";
            // Every trailing copy of c is removed, not just one: "a;;" with ';' gives "a".
            return s.TrimEnd(c);
        }

        public static string InitRandNum(int n)
        {
            StringBuilder sb = new StringBuilder();
            lock (rand)
            {
                for (int i = 0; i < n; i++)
                {
                    // Each digit is drawn independently, so leading zeros can occur: n = 3 may
                    // give "042".
                    sb.Append(rand.Next(10));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Text before the first sep; all of s when sep is missing.
        /// </summary>
        public static string GetLeftStr(string s, string sep)
        {
            int i = s.IndexOf(sep);
            return i < 0 ? s : s.Substring(0, i);
        }

        /// <summary>
        /// Text after the first sep; "" when sep is missing.
        /// </summary>
        public static string GetRightStr(string s, string sep)
        {
            int i = s.IndexOf(sep);
            // The rest may still contain sep: "a,b,c" with "," gives "b,c".
            return i < 0 ? "" : s.Substring(i + sep.Length);
        }

        public static string GetRightStr(string s, int n)
        {
            // Gives the last n characters; a string of n characters or fewer is returned whole.
            return s.Length <= n ? s : s.Substring(s.Length - n);
        }

        /// <summary>
        /// Text between start and the next end; the whole input when either is missing.
        /// </summary>
        public static string GetMidStr(string s, string start, string end)
        {
            int i = s.IndexOf(start);
            if (i < 0) return s;
            i += start.Length;
            int j = s.IndexOf(end, i);
            if (j < 0) return s;
            // Example: "<a>x</a>" with "<a>" and "</a>" gives "x"; end is searched for only after
            // start.
            return s.Substring(i, j - i);
        }

        public static string GetRightFixLength(int n, int len)
        {
            // Pads with len zeros, then keeps the last len characters. So 7 with len 3 gives
            // "007", and 12345 with len 3 gives "345".
            return GetRightStr(new string('0', len) + n, len);
        }

        public static int AppearTimes(string s, char c)
        {
            return AppearTimes(s, c.ToString());
        }

        public static int AppearTimes(string s, string pattern)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(pattern)) return 0;
            int times = 0;
            // The search resumes after each match, so overlapping matches are not counted: "aaa"
            // contains "aa" once.
            for (int i = s.IndexOf(pattern); i >= 0; i = s.IndexOf(pattern, i + pattern.Length))
            {
                times++;
            }
            return times;
        }

        public static string DelEnterLine(string s)
        {
            // Both CR and LF are removed, so Windows and Unix line breaks both disappear.
            return s.Replace("\r", "").Replace("\n", "");
        }

        public static string DelSpace(string s)
        {
            return s.Replace(" ", "");
        }

        public static string DelCtrlChar(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                // char.IsControl also drops tabs and line breaks, not only other control
                // characters.
                if (!char.IsControl(c)) sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
