/*
 * Checks the form of text: whether it parses as a number, and whether it is a dotted IPv4 address.
 */
using System.Globalization;

namespace Common
{
    public class DataValidate
    {
        public static bool IsNumber(string s)
        {
            double num;
            // With the invariant culture the decimal point is always '.', and NumberStyles.Float
            // also accepts a sign, surrounding spaces and exponents such as "1e3".
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out num);
        }

        /// <summary>
        /// A dotted IPv4 address such as 192.168.0.10.
        /// </summary>
        public bool IsSerIP(string s)
        {
            string[] parts = s.Split('.');
            if (parts.Length != 4) return false;
            foreach (string part in parts)
            {
                byte b;
                // NumberStyles.None rejects signs and spaces, and byte limits each part to 0..255,
                // so "256" and "-1" fail while "010" passes as 10.
                if (part.Length == 0 || part.Length > 3 || !byte.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out b)) return false;
            }
            return true;
        }
    }
}
