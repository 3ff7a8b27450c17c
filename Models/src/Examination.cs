/*
 * Describes one exam. The question list, class list and value list are each kept as a single
 * string, and the type lists are strings too. The best score, last score and attempt count hold
 * the results. eTime defaults to 3000, the same value CommonData.remainingTime starts with.
 */
using System;

namespace Models
{
    /// <summary>
    /// 当天考试科目
    /// </summary>
    [Serializable]
    public class Examination
    {
        public int eNo { get; set; }
        public string eName { get; set; } = "";
        public int eNum { get; set; }  //试卷数量
        public string eQNoList { get; set; } = ""; //试题列表
        public string eClassList { get; set; } = ""; //试题类别
        public string eValueList { get; set; } = ""; //试题分值
        //以上参数初始化
        public double eGoodScore { get; set; }
        public double eLastScore { get; set; }
        public int eDoTimes { get; set; }
        public int eTime { get; set; } =3000;
        public string eTypeList { get; set; } = "";
        public string eTypeNum { get; set; } = "";
        public string eLastTime { get; set; } = "";
    }
}
