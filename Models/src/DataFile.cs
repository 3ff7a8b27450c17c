/*
 * Pairs a file name and an md5 string with the file's raw bytes.
 */
namespace Models
{
    /// <summary>
    /// 文件对象
    /// </summary>
    public class DataFile
    {
        public string fileName { get; set; } = "";
        public string md5 { get; set; } = "";
        public byte[] fileBin { get; set; }
    }
}
