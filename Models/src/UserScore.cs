/*
 * Holds one exam's best and last score, attempt count and last time.
 */
namespace Models
{
    public class UserScore
    {
        public int eNo { get; set; }
        public double eGoodScore { get; set; }
        public double eLastScore { get; set; }
        public int eDoTimes { get; set; }
        public string eLastTime { get; set; } = "";
    }
}
