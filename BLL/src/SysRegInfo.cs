using Common;

namespace BLL
{
    /// <summary>
    /// Registration codes: their form, and where they are stored.
    /// </summary>
    public class SysRegInfo
    {
        public const string RegKey = "HKEY_CURRENT_USER\\Software\\zxrd";

        /// <summary>
        /// Five groups of five digits joined by '-', whose characters at index 1, 13 and 6 are in
        /// the given sets.
        /// </summary>
        public bool isRightNumberZcm(string zcm, string set1, string set13, string set6)
        {
            if (zcm == null || zcm.Length != 29) return false;
            for (int i = 0; i < zcm.Length; i++)
            {
                if (i % 6 == 5 ? zcm[i] != '-' : zcm[i] < '0' || zcm[i] > '9') return false;
            }
            return set1.IndexOf(zcm[1]) >= 0 && set13.IndexOf(zcm[13]) >= 0 && set6.IndexOf(zcm[6]) >= 0;
        }

        public void WriteRegCC(string code1, string code2)
        {
            new OpertionRegedit().SetRegistry(RegKey + ",pcStrZcm", code1);
            new OpertionRegedit().SetRegistry(RegKey + ",pcNumZcm", code2);
        }

        public string GetFullStrZcmBySource(string code)
        {
            return code;
        }
    }
}
