/*
 * Question holds the text shared by every question, including the standard answer and the
 * analysis, plus a file list that has no initializer and starts null. QChoice adds four option
 * texts, and QOperation adds a main file name and qBack2. Of these three types only Question is
 * marked Serializable, and CurPaper derives from Question rather than from either subtype.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// 产品题目信息
    /// </summary>
    [Serializable]
    public class Question
    {
        public int qId { get; set; }
        public int qNo { get; set; }
        public string qCaption { get; set; } = "";
        public string qClass { get; set; } = "";
        public string qTitle { get; set; } = "";
        public string qStAnswer { get; set; } = "";
        public string qAnalysis { get; set; } = "";
        public string qDescription { get; set; } = "";
        public string qInit { get; set; } = "";
        public string qBack1 { get; set; } = "";
        public List<string> qFileList { get; set; }
    }
    /// <summary>
    /// 选择题
    /// </summary>
    public class QChoice : Question
    {
        public string choiceA { get; set; } = "";
        public string choiceB { get; set; } = "";
        public string choiceC { get; set; } = "";
        public string choiceD { get; set; } = "";
    }
    /// <summary>
    /// 操作题
    /// </summary>
    public class QOperation : Question
    {
        public string oMainFileName { get; set; } = "";
        public string qBack2 { get; set; } = "";
    }
}
