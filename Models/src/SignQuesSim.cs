/*
 * Carries a question number and four text fields as plain settable properties.
 */
namespace Models
{
    public class SignQuesSim
    {
        public int qNo { get; set; }
        /// <summary>
        /// Text fields start as empty strings, so a new instance holds no nulls.
        /// </summary>
        public string qClass { get; set; } = "";
        public string qCName { get; set; } = "";
        public string qDescription { get; set; } = "";
        public string qTitle { get; set; } = "";
    }
}
