// Stand-in for CasPol.exe, the code access security policy tool of the .NET Framework on Windows. ValraFen copies it
// from RuntimeEnvironment.GetRuntimeDirectory() + "CasPol.exe" (under Mono /usr/lib/mono/4.5CasPol.exe, no separator)
// for a network installation and runs `CasPol -pp off -machine -addgroup All_Code -url "<dll>" FullTrust`.
// It records each code group it adds in the registry: HKEY_LOCAL_MACHINE\SOFTWARE\CasPol\<level>\<parent group>, value
// <url> (or "*" for -all) = <permission set>; Mono keeps that registry under MONO_REGISTRY_PATH or /etc/mono/registry.
// It never prompts. Success prints "Success"; a wrong call is written to stderr with exit code 1.
using System;
using Microsoft.Win32;

static class CasPol {
    static int Main(string[] args) {
        string level = "Machine";
        bool added = false;
        for (int i = 0; i < args.Length; i++) {
            switch (args[i].ToLowerInvariant()) {
                case "-pp":
                case "-polchgprompt":
                    if (++i >= args.Length || (args[i] != "on" && args[i] != "off")) return Fail("-pp needs on or off");
                    break;
                case "-m":
                case "-machine":
                    level = "Machine";
                    break;
                case "-u":
                case "-user":
                    level = "User";
                    break;
                case "-en":
                case "-enterprise":
                    level = "Enterprise";
                    break;
                case "-ag":
                case "-addgroup":
                    // <parent label> -url <url> | -all  <permission set>
                    if (i + 3 >= args.Length) return Fail("-addgroup needs a parent group, a membership condition and a permission set");
                    string parent = args[++i], condition = args[++i].ToLowerInvariant(), url;
                    if (condition == "-url") {
                        url = args[++i];
                    } else if (condition == "-all") {
                        url = "*";
                    } else {
                        return Fail("Unknown membership condition " + args[i]);
                    }
                    if (++i >= args.Length) return Fail("-addgroup needs a permission set");
                    using (RegistryKey k = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CasPol\\" + level + "\\" + parent))
                        k.SetValue(url, args[i]);
                    added = true;
                    break;
                default:
                    return Fail("Unknown option " + args[i]);
            }
        }
        if (!added) return Fail("No operation given");
        Console.WriteLine("Success");
        return 0;
    }

    static int Fail(string message) {
        Console.Error.WriteLine("ERROR: " + message);
        return 1;
    }
}
