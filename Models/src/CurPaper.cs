/*
 * Holds one practice question drawn for the current paper, together with how the user answered it.
 * It extends Question with the question's place on the paper, its score and the user's score,
 * state, mark, answer and error text. It also carries the option fields of QChoice and the
 * operation fields of QOperation, so one list can hold both kinds of question.
 */
using System;

namespace Models
{
    /// <summary>
    /// /当前抽取的练习试题信息
    /// </summary>
    [Serializable]
    public class CurPaper : Question
    {
        public int cNo { get; set; }
        public int qBigNo { get; set; }
        public string qBigClassName { get; set; } = "";
        public int qHerNo { get; set; }
        /// <summary>
        /// Both scores here are float, while Examination and UserScore keep their scores as double.
        /// </summary>
        public float qScore { get; set; }
        public float uScore { get; set; }
        public int uState { get; set; }
        public bool uSign { get; set; }
        public string uAnswer { get; set; } = "";
        public string uErrInfo { get; set; } = "";
        public int eNo { get; set; }
        public int atBigNo { get; set; }

        //选择题
        public string choiceA { get; set; } = "";
        public string choiceB { get; set; } = "";
        public string choiceC { get; set; } = "";
        public string choiceD { get; set; } = "";

        //操作题
        public string oMainFileName { get; set; } = "";
        public string oFilePath { get; set; } = "";
        public string oExeFile { get; set; } = "";
        public string oAnsExe { get; set; } = "";
    }
}
