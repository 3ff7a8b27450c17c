using System;
using System.Windows.Forms;

namespace IxnoLin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FrmUpdata());
        }
    }
}
