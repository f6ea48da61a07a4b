// Stand-in for the Windows COM class registry: ole32.c's CoCreateInstance calls Create with the CLSID of a
// [ComImport] coclass; the stand-in server in this assembly whose [Guid] is that CLSID is created and handed out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ComHost
{
    public static class Registry
    {
        public static IntPtr Create(string clsid)
        {
            var g = new Guid(clsid);
            foreach (Type t in typeof(Registry).Assembly.GetTypes())
                if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(GuidAttribute), false) && t.GUID == g)
                    return Marshal.GetIUnknownForObject(Activator.CreateInstance(t));
            return IntPtr.Zero;
        }
    }

    /// <summary>
    /// The stand-ins' settings: a plain file of Name=Value lines named by the variable MIBELIX_SETTINGS
    /// (lines without '=' and lines starting with # are left out). Read at each call.
    /// </summary>
    static class Settings
    {
        public static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = Environment.GetEnvironmentVariable("MIBELIX_SETTINGS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith("#")) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            return values;
        }

        public static string Get(string name) => Read().TryGetValue(name, out string v) ? v : "";

        /// <summary>The value of the first line whose name is a member of the enum with that value (aliases alike).</summary>
        public static string Get<T>(T member) where T : struct
        {
            foreach (var kv in Read())
                if (Enum.TryParse(kv.Key, out T m) && m.Equals(member)) return kv.Value;
            return "";
        }
    }
}
