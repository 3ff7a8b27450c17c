/*
 * Extends DataFile with filePath, fileShort and fileBk strings, all empty by default.
 */
namespace Models
{
    public class SysFile : DataFile
    {
        public string filePath { get; set; } = "";
        public string fileShort { get; set; } = "";
        public string fileBk { get; set; } = "";
    }
}
