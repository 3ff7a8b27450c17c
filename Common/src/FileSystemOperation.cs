/*
 * Static and instance helpers for files, folders, downloads, hashes and zip archives. Text is read
 * and written in the encoding the caller names, such as "GB2312". Several read helpers return ""
 * or an empty list for a missing file instead of throwing. CopyFileNum copies either one file or
 * the matching files of a folder, and returns how many it copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public class FileSystemOperation
    {
        public static string ReadSingleFile(string path, string enc)
        {
            // A missing file gives "" rather than an exception.
            if (!File.Exists(path)) return "";
            return File.ReadAllText(path, Encoding.GetEncoding(enc));
        }

        public static string ReadMultiFileToStr(string path, string enc, string sep)
        {
            // ReadAllLines drops the line endings, so a file of lines joined with "," becomes a
            // single comma-separated string.
            return string.Join(sep, ReadMultiFileToList(path, enc));
        }

        public static List<string> ReadMultiFileToList(string path, string enc)
        {
            if (!File.Exists(path)) return new List<string>();
            return new List<string>(File.ReadAllLines(path, Encoding.GetEncoding(enc)));
        }

        public static void WriteFile(string path, string text, string enc)
        {
            File.WriteAllText(path, text, Encoding.GetEncoding(enc));
        }

        public static void WriteLog(string path, string a, string b, string c, string d)
        {
            // Each call appends one line: a timestamp to the second, followed by the four fields,
            // all separated by commas.
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "," + a + "," + b + "," + c + "," + d + "\r\n",
                Encoding.GetEncoding("GB2312"));
        }

        /// <summary>
        /// Deletes a file, or a folder with its content.
        /// </summary>
        public static void DeleteFile(string path)
        {
            // A path that is neither a file nor a folder is ignored; a folder is removed together
            // with everything inside it.
            if (File.Exists(path)) File.Delete(path);
            else if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        public static void CreateFolderIfNotExist(string path)
        {
            // CreateDirectory does nothing for an existing folder and creates any missing parent
            // folders too.
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The parent folder with its separator, "" when the path has none.
        /// </summary>
        public static string getFatherPath(string path)
        {
            // Trailing separators are trimmed first, so "a\b\" gives "a\" just as "a\b" does, and
            // "file.txt" gives "".
            int i = path.TrimEnd('\\', '/').LastIndexOfAny(new char[] { '\\', '/' });
            return i < 0 ? "" : path.Substring(0, i + 1);
        }

        /// <summary>
        /// Copies a file, or the files of a folder that match pattern, over dst; returns how many.
        /// </summary>
        public static int CopyFileNum(string src, string dst, string pattern)
        {
            if (File.Exists(src))
            {
                // When dst is an existing folder, the file keeps its name inside it; otherwise dst
                // is the new file's path.
                if (Directory.Exists(dst)) dst = Path.Combine(dst, Path.GetFileName(src));
                File.Copy(src, dst, true);
                return 1;
            }
            if (!Directory.Exists(src)) return 0;
            // For a folder copy the target folder is created first. Only files directly inside src
            // are copied; subfolders are not.
            Directory.CreateDirectory(dst);
            int num = 0;
            // An empty pattern matches all files.
            foreach (string f in Directory.GetFiles(src, pattern == "" ? "*" : pattern))
            {
                // Each file takes the single-file branch with dst as an existing folder, so it
                // keeps its name and counts as 1.
                num += CopyFileNum(f, dst, "");
            }
            return num;
        }

        public static string GetTxtFromUri(string url, string enc)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The whole body is downloaded and then decoded; any failure, whether from the
                    // network or an unknown encoding name, returns "".
                    return Encoding.GetEncoding(enc).GetString(client.DownloadData(url));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void DownloadFile(string url, string path, ProgressBar bar)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = File.Create(path))
            {
                // The bar's maximum is the response's Content-Length, and its value follows the
                // number of bytes written so far.
                if (bar != null) bar.Maximum = (int)response.ContentLength;
                byte[] buffer = new byte[8192];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, n);
                    if (bar != null) bar.Value = (int)output.Length;
                }
            }
        }

        public string GetMD5HashFromFile(string path)
        {
            if (!File.Exists(path)) return "";
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(path))
            {
                // Gives the 32-character lowercase hexadecimal digest without dashes.
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Unpacks every entry of the zip below folder, overwriting what is there.
        /// </summary>
        public void UnZipFile(string zip, string folder)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName);
                    // Each entry's parent folder is created first, so nested paths can be
                    // extracted.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Entries with an empty Name are folder entries, so only their directory is
                    // created.
                    if (entry.Name != "") entry.ExtractToFile(target, true);
                }
            }
        }

        public string GetPicSizeStr(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(fs))
            {
                // Gives the image's pixel size as "width*height", for example "800*600".
                return img.Width + "*" + img.Height;
            }
        }

        public string GetFileSize(string path)
        {
            // Gives the size in bytes as text; for a missing file, FileInfo.Length throws.
            return new FileInfo(path).Length.ToString();
        }
    }
}
