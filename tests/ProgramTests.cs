/*
 * Runs the two built executables under mono as child processes and checks their output, run time
 * and resulting files. Run starts a program in its own folder, kills it after 60 seconds and
 * returns its stdout and elapsed seconds. PrepareUpdate gives each update scenario its own program
 * folder, holding the updater, two libraries, two data files and version files. The update test
 * serves files through UpdateServer. The conversion test uses soffice to make legacy office files,
 * then reads entries inside BraleTro's zip-based results.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Common;
using Xunit;

public class ProgramTests
{
    static string Run(string exe, string args, out double seconds)
    {
        var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
        { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.GetDirectoryName(exe) };
        var watch = Stopwatch.StartNew();
        using (Process p = Process.Start(info))
        {
            // The child is killed before the assertion fails so that it does not keep running.
            bool exited = p.WaitForExit(60000);
            if (!exited) p.Kill();
            Assert.True(exited);
            seconds = watch.Elapsed.TotalSeconds;
            return p.StandardOutput.ReadToEnd();
        }
    }

    static string PrepareUpdate(string root, string name, string urlsver, string urlbver)
    {
        // Version files go in updata, and the two data files are copied into zxrddata/zxrditdata.
        string dir = root + name + "/";
        Directory.CreateDirectory(dir + "updata");
        Directory.CreateDirectory(dir + "zxrddata/zxrditdata");
        foreach (string f in new[] { "IxnoLin.exe", "Common.dll", "Models.dll", "zxrddata/zxrditdata/289023.rar", "zxrddata/zxrditdata/288895.rar" })
            File.Copy(Application.StartupPath + "/" + f, dir + f);
        File.WriteAllText(dir + "updata/urlsver.ini", urlsver);
        File.WriteAllText(dir + "updata/urlbver.ini", urlbver);
        // Every scenario starts with 2024.01 as the installed version.
        File.WriteAllText(dir + "updata/setupver.ini", "2024.01");
        return dir;
    }

    [Fact]
    public void UpdateWindowDownloadsTheNewZip()
    {
        string root = Path.Combine(Path.GetTempPath(), "ix" + Path.GetRandomFileName()) + "/";
        Directory.CreateDirectory(root + "served");
        File.WriteAllText(root + "served/uplist.ini", "new.txt,new.txt");
        double seconds;
        using (var server = new UpdateServer(root + "served", "2024.01", "2024.02"))
        {
            // The small-version record is fetched from the server, and its [Md5] field holds the
            // checksum of the served zip.
            string sver = FileSystemOperation.GetTxtFromUri(server.Url + "Itexam/SmallVer/offi", "GB2312");
            string md5 = StringOper.GetMidStr(sver, "[Md5]", "[endMd5]");

            // With correct data, the updater finishes in 0.5 to 8 seconds, the downloaded zip
            // matches the MD5, and uplog1.rar is created.
            string dir = PrepareUpdate(root, "good", sver, "2024.01");
            Run(dir + "IxnoLin.exe", "", out seconds);
            Assert.InRange(seconds, 0.5, 8);
            Assert.Equal(md5, new FileSystemOperation().GetMD5HashFromFile(dir + "updata/offi2024.02.zip"));
            Assert.True(File.Exists(dir + "uplog1.rar"));

            // When the checksum is replaced, the downloaded zip is not kept.
            dir = PrepareUpdate(root, "badmd5", sver.Replace(md5, new string('0', 32)), "2024.01");
            Run(dir + "IxnoLin.exe", "", out seconds);
            Assert.False(File.Exists(dir + "updata/offi2024.02.zip"));

            // When the URLs point at a closed port, the updater writes preupdata to errlog.txt and
            // still finishes within 8 seconds.
            dir = PrepareUpdate(root, "noserver", sver.Replace(server.Url, "http://127.0.0.1:1/"), "2024.01");
            Run(dir + "IxnoLin.exe", "", out seconds);
            Assert.Contains("preupdata", File.ReadAllText(dir + "errlog.txt"));
            Assert.InRange(seconds, 0.5, 8);

            // A base version of 2023.09 differs from the served 2024.01. No zip is fetched, and
            // the run takes 10 to 20 seconds.
            dir = PrepareUpdate(root, "oldbase", sver, "2023.09");
            Run(dir + "IxnoLin.exe", "", out seconds);
            Assert.False(File.Exists(dir + "updata/offi2024.02.zip"));
            Assert.InRange(seconds, 10, 20);

            // With an empty [addr], the run also takes 10 to 20 seconds.
            dir = PrepareUpdate(root, "noaddr", sver.Replace(StringOper.GetMidStr(sver, "[addr]", "[endaddr]"), ""), "2024.01");
            Run(dir + "IxnoLin.exe", "", out seconds);
            Assert.InRange(seconds, 10, 20);
        }
    }

    [Fact]
    public void OfficeFilesAreConvertedToTheNewFormats()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bt" + Path.GetRandomFileName()) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "a.txt", "hello doc");
        File.WriteAllText(dir + "b.csv", "hello xls");
        File.WriteAllText(dir + "c.fodp", "<?xml version=\"1.0\"?><office:document xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:draw=\"urn:oasis:names:tc:opendocument:xmlns:drawing:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" xmlns:svg=\"urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0\" office:mimetype=\"application/vnd.oasis.opendocument.presentation\"><office:body><office:presentation><draw:page><draw:frame svg:width=\"10cm\" svg:height=\"3cm\"><draw:text-box><text:p>hello ppt</text:p></draw:text-box></draw:frame></draw:page></office:presentation></office:body></office:document>");
        // soffice turns the text, CSV and flat ODP files into doc, xls and ppt, which serve as
        // BraleTro's legacy inputs.
        foreach (string conv in new[] { "doc a.txt", "xls b.csv", "ppt c.fodp" })
            Process.Start(new ProcessStartInfo("soffice", "--headless --convert-to " + conv) { UseShellExecute = false, WorkingDirectory = dir }).WaitForExit();

        double seconds;
        string output = "";
        foreach (string f in new[] { "a.doc", "b.xls", "c.ppt" })
        {
            // Each run prints the current year and writes the input's name with _asp and the new
            // extension beside it.
            output = Run(Application.StartupPath + "/BraleTro.exe", dir + f, out seconds);
            Assert.Contains(DateTime.Now.Year.ToString(), output);
        }
        Assert.Contains("hello doc", Entry(dir + "a_asp.docx", "word/document.xml"));
        Assert.Contains("hello xls", Entry(dir + "b_asp.xlsx", "xl/sharedStrings.xml"));
        Assert.Contains("hello ppt", Entry(dir + "c_asp.pptx", "ppt/slides/slide1.xml"));

        int files = Directory.GetFiles(dir).Length;
        // With no file only the notice and the time print, the same as with one.
        string bare = Run(Application.StartupPath + "/BraleTro.exe", "", out seconds);
        Assert.Contains(DateTime.Now.Year.ToString(), bare);
        // The regex removes everything from two spaces through an h:mm time. After that, the
        // output without a file equals the output for a file, and no file is created.
        Assert.Equal(Regex.Replace(output, "  .*\\d:\\d\\d.*", ""), Regex.Replace(bare, "  .*\\d:\\d\\d.*", ""));
        Assert.Equal(files, Directory.GetFiles(dir).Length);
    }

    /// <summary>
    /// GetEntry returns null for a name that is missing, so a missing entry makes the test fail
    /// when Open is called.
    /// </summary>
    static string Entry(string zip, string name)
    {
        using (ZipArchive archive = ZipFile.OpenRead(zip))
        using (var reader = new StreamReader(archive.GetEntry(name).Open()))
            return reader.ReadToEnd();
    }
}
