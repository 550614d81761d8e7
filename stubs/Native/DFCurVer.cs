// Stand-in for the product's native runtime start (DFCurVer), which is not in the source: it loads the
// user configuration app.cfg (INI form) from the program's folder and answers reads of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FendeVel.Unity.DotNetCurVer
{
    public static class DFCurVer
    {
        private static Dictionary<string, string> settings;

        /// <summary>
        /// Loads app.cfg beside the entry assembly; false, with a message naming the file, when it is
        /// missing or can't be read. The flag is the native runtime's and is not used here.
        /// </summary>
        public static bool StartupApplication(bool flag, ref string errorMessage)
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "app.cfg");
            try
            {
                Dictionary<string, string> loaded = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string section = string.Empty;
                foreach (string rawLine in File.ReadAllLines(path))
                {
                    string line = rawLine.Trim();
                    int equals = line.IndexOf('=');
                    if (line.StartsWith("[") == true && line.EndsWith("]") == true)
                    {
                        section = line.Substring(1, line.Length - 2).Trim();
                    }
                    else if (equals > 0)
                    {
                        loaded[section + "/" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
                settings = loaded;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "The user configuration " + path + " could not be read: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The value of KEY in [SECTION], or null when there is none.
        /// </summary>
        public static string ReadUserConfigSetting(string section, string key)
        {
            string value = null;
            if (settings != null)
            {
                settings.TryGetValue(section + "/" + key, out value);
            }
            return value;
        }

        public static void ShutdownApplication()
        {
            settings = null;
        }
    }
}
