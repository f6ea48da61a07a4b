/*
 * Reads one value from an INI file ([Section] lines, Key=Value lines; names compared without
 * regard to case). A missing file, section or key gives an empty string.
 */
using System;
using System.IO;

namespace ValteLio
{
    public static class clsINIFile
    {
        public static string ReadIniValue(string path, string section, string key)
        {
            if (!File.Exists(path)) return "";
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
            }
            return "";
        }
    }
}
