/*
 * Reads and writes registry values addressed as "HIVE\subkey,valueName". The text before the first
 * '\' chooses the hive, and the text between that '\' and the first comma is the subkey path.
 */
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// Registry access by "HIVE\key,valueName"; an empty value name is the key's default value.
    /// </summary>
    public class OpertionRegedit
    {
        private static RegistryKey GetHive(string name)
        {
            switch (name)
            {
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKEY_USERS": return Registry.Users;
                case "HKEY_CURRENT_CONFIG": return Registry.CurrentConfig;
                // Any unrecognised hive name, HKEY_CURRENT_USER included, falls back to the
                // current user's hive.
                default: return Registry.CurrentUser;
            }
        }

        public string GetRegistry(string keyAndName)
        {
            string path = StringOper.GetLeftStr(keyAndName, ",");
            // Example: "HKEY_CURRENT_USER\Software\x,pcStrZcm" opens Software\x under the current
            // user and reads its value pcStrZcm.
            using (RegistryKey key = GetHive(StringOper.GetLeftStr(path, "\\")).OpenSubKey(StringOper.GetRightStr(path, "\\")))
            {
                // A missing key gives "", and a missing value also gives "" through
                // ObjectToString.
                if (key == null) return "";
                return StringOper.ObjectToString(key.GetValue(StringOper.GetRightStr(keyAndName, ",")));
            }
        }

        public void SetRegistry(string keyAndName, string value)
        {
            string path = StringOper.GetLeftStr(keyAndName, ",");
            // CreateSubKey opens the key for writing, and creates it and any missing parents when
            // they are absent.
            using (RegistryKey key = GetHive(StringOper.GetLeftStr(path, "\\")).CreateSubKey(StringOper.GetRightStr(path, "\\")))
            {
                key.SetValue(StringOper.GetRightStr(keyAndName, ","), value);
            }
        }
    }
}
