/*
 * Holds one computer's record: identifiers, name, IP and MAC, login and last times, and several
 * code strings. pcState and pcIsReg are ints, and every other field is a string that defaults to
 * empty. CommonData.curPC holds the current instance.
 */
namespace Models
{
    public class SysPC
    {
        public string pcId { get; set; } = "";
        public string pcName { get; set; } = "";
        public string pcNo { get; set; } = "";
        public string pcIP { get; set; } = "";
        public string pcMac { get; set; } = "";
        public string pcCode { get; set; } = "";
        public string pcLogTime { get; set; } = "";
        public string pcLast { get; set; } = "";
        public string pcTest { get; set; } = "";
        public string pcJqm { get; set; } = "";
        public string pcStrZcm { get; set; } = "";
        public string pcNumZcm { get; set; } = "";
        public int pcState { get; set; }
        public string pcMemo { get; set; } = "";
        public int pcIsReg { get; set; }
    }
}
