using System.Globalization;

namespace Common
{
    public class BinConversion
    {
        /// <summary>
        /// A hexadecimal number as int; 0 when the text is no hexadecimal number.
        /// </summary>
        public static int Hex2Dec(string hex)
        {
            int num;
            int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num);
            return num;
        }
    }
}
