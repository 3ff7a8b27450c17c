// Stand-in for the paid Aspose libraries (not the real ones): the conversion is handed to
// LibreOffice (soffice from Debian's packages).
using System.Diagnostics;
using System.IO;

namespace Aspose
{
    static class LibreOffice
    {
        /// <summary>
        /// Converts the file with soffice into a temporary folder, then moves the result to target.
        /// </summary>
        public static void Convert(string file, string extension, string target)
        {
            string outDir = Path.Combine(Path.GetTempPath(), "soffice" + Path.GetRandomFileName());
            Directory.CreateDirectory(outDir);
            ProcessStartInfo info = new ProcessStartInfo("soffice",
                "--headless --convert-to " + extension + " --outdir \"" + outDir + "\" \"" + file + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            string result = Path.Combine(outDir, Path.GetFileNameWithoutExtension(file) + "." + extension);
            if (!File.Exists(result)) throw new IOException("LibreOffice could not convert " + file);
            File.Copy(result, target, true);
            Directory.Delete(outDir, true);
        }
    }
}
