using System;
using System.Diagnostics;

namespace Common
{
    public class Other
    {
        /// <summary>
        /// Runs the command through cmd.exe and returns its output, or the error text where there
        /// is no cmd.exe.
        /// </summary>
        public string DosCommand(string cmd)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("cmd.exe", "/c " + cmd);
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.CreateNoWindow = true;
                using (Process p = Process.Start(info))
                {
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return output;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
