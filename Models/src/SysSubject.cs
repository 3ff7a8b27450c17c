/*
 * Holds subject-level settings as twenty-five string fields and no methods. reg1, reg13 and reg6
 * start with digit strings, and every other field starts empty, so readers never meet null unless
 * a caller assigns it. CommonData.curSubject holds the instance the program works with, and
 * CommonData.kmdm is kept separately as its own string.
 */
namespace Models
{
    public class SysSubject
    {
        public string grade { get; set; } = "";
        public string area { get; set; } = "";
        public string km { get; set; } = "";
        public string product { get; set; } = "";
        public string subject { get; set; } = "";
        public string verQues { get; set; } = "";
        public string jbdn { get; set; } = "";
        public string reg1 { get; set; } = "689";
        public string reg13 { get; set; } = "0123456789";
        public string reg6 { get; set; } = "0123456789";
        public string reg2 { get; set; } = "";
        public string verOff { get; set; } = "";
        public string specialPar { get; set; } = "";
        public string openStyle { get; set; } = "";
        public string mainhome { get; set; } = "";
        public string sQQQun { get; set; } = "";
        public string sJQQQun { get; set; } = "";
        public string sQQQunValue { get; set; } = "";
        public string sWeiXin1 { get; set; } = "";
        public string sWeiXin1Qdr { get; set; } = "";
        public string wxpay { get; set; } = "";
        public string tbpay { get; set; } = "";
        public string notice { get; set; } = "";
        public string yuanping { get; set; } = "";
        public string mainQQ { get; set; } = "";
    }
}
