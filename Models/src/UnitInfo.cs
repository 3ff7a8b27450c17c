/*
 * Describes practice units. UnitInfo holds a unit's class, name, list style and question count,
 * plus two string lists that have no initializer and start null. UnitDetail keeps one entry's
 * question list as a single string, along with its best and last scores, attempt count, last time
 * and a sign list. Both types are Serializable.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// 练习单元信息
    /// </summary>
    [Serializable]
    public class UnitInfo
    {
        public int uNo { get; set; }
        public string uClass { get; set; } = "";
        public string uName { get; set; } = "";
        public string uListStyle { get; set; } = "";
        public int uQuesCount { get; set; }
        public List<string> uQNoList { get; set; }
        public List<string> uDnameList { get; set; }
    }
    /// <summary>
    /// 每条题目的数据
    /// </summary>
    [Serializable]
    public class UnitDetail
    {
        public int uDNo { get; set; }
        public string uClass { get; set; } = "";
        public string uName { get; set; } = "";
        public string uQNoList { get; set; } = "";
        public double eGoodScore { get; set; }
        public double eLastScore { get; set; }
        public int eDoTimes { get; set; }
        public string eLastTime { get; set; } = "";
        public string signQNoList { get; set; } = "";
    }
}
