using System.Drawing;

namespace Models
{
    /// <summary>
    /// 调色类
    /// </summary>
    public class SysColor
    {
        /// <summary>
        /// 单行显示的题目数量，一般显示35的时候，效果比较好，可以跟踪显示状态。
        /// </summary>
        public int wdCount { get; set; } = 35;
        /// <summary>
        /// 回答正确的标志颜色，一般设置为绿色，表示回答正确。
        /// </summary>
        public Color rightColor { get; set; } = Color.FromArgb(32, 168, 57);
        /// <summary>
        /// 回答错误的标志颜色，一般设置为红色，表示答错回答。
        /// </summary>
        public Color wrongColor { get; set; } = Color.FromArgb(228, 57,60);
        /// <summary>
        /// 半对的题目。当为多选题的时候，只对了一个。目前没有使用，不用设置。
        /// </summary>
        public Color rightHalfColor { get; set; } = Color.FromArgb(1, 77, 135);
        /// <summary>
        /// 不会的题目，映射不会的颜色，一般为黑色。
        /// </summary>
        public Color noHandColor { get; set; } = Color.FromArgb(0, 0, 0);
        /// <summary>
        /// 还没有回答的题目，就是没有动的题目。
        /// </summary>
        public Color answeredColor { get; set; } = Color.FromArgb(230,230,255);
        /// <summary>
        /// 空白格的颜色，白色。好像，不需要设置。一直是白色。
        /// </summary>
        public Color unAnswerColor { get; set; } = Color.FromArgb(255, 255, 255);
    }
}
