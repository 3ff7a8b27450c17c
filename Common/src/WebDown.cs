/*
 * Downloads one file over FTP to a local path, creating it or overwriting it.
 */
using System.IO;
using System.Net;

namespace Common
{
    public class WebDown
    {
        public static void downFileByFtp(string url, string file)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = File.Create(file))
            {
                // Failures throw to the caller; the local file is created only after the server
                // has answered the request.
                input.CopyTo(output);
            }
        }
    }
}
