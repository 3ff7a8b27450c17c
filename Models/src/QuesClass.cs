/*
 * Describes one question category of a product: the programs tied to it, a registry key path, its
 * score, number and time, a file extension, a scoring method text and path, prefix and postfix
 * strings. qScore is a float and qNumber and qTime are integers. Every string field defaults to
 * empty.
 */
namespace Models
{
    /// <summary>
    /// 产品题目类别信息
    /// </summary>
    public class QuesClass
    {
        public int qId { get; set; }
        public string qClass { get; set; } = "";
        public string qCName { get; set; } = "";
        public string qAnsExe { get; set; } = "";
        public string qExeName { get; set; } = "";
        public string qExeShortName { get; set; } = "";
        public string qRegKeyPath { get; set; } = "";
        public float qScore { get; set; }
        public int qNumber { get; set; }
        public int qTime { get; set; }
        public string qExtension { get; set; } = "";
        public string qPingMethod { get; set; } = "";
        public string qSubPath { get; set; } = "";
        public string qPrefix { get; set; } = "";
        public string qPostfix { get; set; } = "";
        public string qNumCode { get; set; } = "";
        public string qDemo { get; set; } = "";
        public string qSoftName { get; set; } = "";
    }
}
