/*
 * Holds one exam session record for a candidate: who sat it, the machine name and IP, start and
 * end times, state, paper and score. Every field except pid is a string that defaults to empty, so
 * times and scores stay as text and callers must parse them.
 */
namespace Models
{
    public class Kaoshi
    {
        //编号
        public int pid { get; set; }
        //准考号
        public string userNo { get; set; } = "";
        //姓名
        public string userName { get; set; } = "";
        //班级
        public string userClass { get; set; } = "";
        //计算机名
        public string pcName { get; set; } = "";
        //IP地址
        public string pcIP { get; set; } = "";
        //开始时间
        public string starttime { get; set; } = "";
        //结束时间
        public string overtime { get; set; } = "";
        //状态
        public string state { get; set; } = "";
        //卷式
        public string ques { get; set; } = "";
        //得分
        public string score { get; set; } = "";
        //备注
        public string memo { get; set; } = "";
        //得分列表
        public string scorelist { get; set; } = "";
        //其它备注
        public string userMemo { get; set; } = "";
    }
}
