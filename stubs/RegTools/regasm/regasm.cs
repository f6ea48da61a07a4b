// Stand-in for regasm.exe, the assembly registration tool of the .NET Framework on Windows. ValraFen copies it from
// RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe" (under Mono /usr/lib/mono/4.5regasm.exe, no separator) and
// runs `regasm "<dll>" /unregister` or `regasm "<dll>" /<switch>` (switch from registerConfig.xml, e.g. codebase).
// It checks that the file is a .NET assembly and writes (or removes) the COM registration of its public COM-visible
// classes under HKEY_CLASSES_ROOT (<ProgId>\CLSID and CLSID\{guid}\InprocServer32 with Class, Assembly, RuntimeVersion,
// CodeBase for /codebase); Mono keeps that registry under MONO_REGISTRY_PATH or /etc/mono/registry. A class without a
// [Guid] gets a GUID made from the MD5 of its full name and assembly name. No type library is exported for /tlb.
// Success prints a line on stdout; a failure is written to stderr with exit code 100.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

static class RegAsm {
    static int Main(string[] args) {
        string path = null;
        bool unregister = false, codebase = false, tlb = false;
        foreach (string arg in args) {
            // the DLL's path (a Unix path starts with '/' too) or a switch
            if (!(arg.StartsWith("/") || arg.StartsWith("-")) || arg.IndexOfAny(new[] { '/', '\\' }, 1) > 0) {
                path = arg.Replace('\\', Path.DirectorySeparatorChar);
                continue;
            }
            string sw = arg.Substring(1).ToLowerInvariant();
            if (sw == "unregister" || sw == "u") unregister = true;
            else if (sw == "codebase") codebase = true;
            else if (sw == "tlb" || sw.StartsWith("tlb:")) tlb = true;
            else if (sw != "silent" && sw != "s" && sw != "nologo" && sw != "verbose")
                return Fail("Invalid command line argument: '" + arg + "'");
        }
        if (path == null) return Fail("No input file has been specified");
        path = Path.GetFullPath(path);
        if (!File.Exists(path)) return Fail("Unable to locate input assembly '" + path + "' or one of its dependencies.");
        try {
            AssemblyName.GetAssemblyName(path);
        } catch (BadImageFormatException) {
            return Fail("Failed to load '" + path + "' because it is not a valid .NET assembly");
        }

        Assembly asm = Assembly.LoadFrom(path);
        Type[] types;
        try {
            types = asm.GetTypes();
        } catch (ReflectionTypeLoadException ex) {
            types = ex.Types.Where(t => t != null).ToArray();
        }
        int count = 0;
        foreach (Type t in types.Where(IsRegistrable)) {
            string clsid = Clsid(t).ToString("B").ToUpperInvariant();
            var progIdAttr = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
            string progId = progIdAttr != null ? progIdAttr.Value : t.FullName;
            RegistryKey root = Registry.ClassesRoot;
            if (unregister) {
                root.DeleteSubKeyTree(progId, false);
                root.DeleteSubKeyTree("CLSID\\" + clsid, false);
            } else {
                Set(progId, "", t.FullName);
                Set(progId + "\\CLSID", "", clsid);
                Set("CLSID\\" + clsid, "", t.FullName);
                Set("CLSID\\" + clsid + "\\ProgId", "", progId);
                string server = "CLSID\\" + clsid + "\\InprocServer32";
                Set(server, "", "mscoree.dll");
                Set(server, "ThreadingModel", "Both");
                Set(server, "Class", t.FullName);
                Set(server, "Assembly", asm.FullName);
                Set(server, "RuntimeVersion", asm.ImageRuntimeVersion);
                if (codebase) Set(server, "CodeBase", new Uri(path).AbsoluteUri);
            }
            count++;
        }
        if (count == 0) Console.WriteLine("RegAsm : warning RA0000 : No types were registered");
        else Console.WriteLine(unregister ? "Types un-registered successfully" : "Types registered successfully");
        if (tlb && !unregister) Console.WriteLine("No type library exported (stand-in)");
        return 0;
    }

    // public creatable classes visible to COM (the type's ComVisible before the assembly's)
    static bool IsRegistrable(Type t) {
        if (!t.IsClass || !t.IsPublic || t.IsAbstract || t.IsGenericTypeDefinition || t.IsImport) return false;
        if (t.GetConstructor(Type.EmptyTypes) == null) return false;
        var visible = (ComVisibleAttribute)Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute), false)
            ?? (ComVisibleAttribute)Attribute.GetCustomAttribute(t.Assembly, typeof(ComVisibleAttribute));
        return visible == null || visible.Value;
    }

    static Guid Clsid(Type t) {
        var guid = (GuidAttribute)Attribute.GetCustomAttribute(t, typeof(GuidAttribute), false);
        if (guid != null) return new Guid(guid.Value);
        using (MD5 md5 = MD5.Create())
            return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(t.FullName + ", " + t.Assembly.GetName().Name)));
    }

    static void Set(string key, string name, string value) {
        using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(key)) k.SetValue(name, value);
    }

    static int Fail(string message) {
        Console.Error.WriteLine("RegAsm : error RA0000 : " + message);
        return 100;
    }
}
