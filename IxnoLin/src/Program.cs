using System;
using System.Windows.Forms;

namespace IxnoLin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // FrmUpdata logs a failed download with curPC's code, which no startup here sets.
            Models.CommonData.curPC = new Models.SysPC();
            Application.Run(new FrmUpdata());
        }
    }
}
