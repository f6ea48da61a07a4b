using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ValraFen;
using Xunit;

namespace Suite.Tests.ValraFen
{
    // ValraFen reads registerConfig.xml beside its start file (Application.StartupPath) and keeps its state in statics,
    // so each job runs in a child process started from a folder of its own: `mono Host.exe <job>`, where Host.exe is
    // emitted into that folder and calls ValraFenJobs.Main in this assembly. The child gets its own registry
    // (MONO_REGISTRY_PATH) and temp folder (TMPDIR) and runs the regasm/CasPol stand-ins that test.sh installs.
    public class ValraFenTests
    {
        internal const string GuidA = "{11111111-2222-3333-4444-555555555555}", GuidB = "{11111112-2222-3333-4444-555555555555}";
        const string Config = "<data><dll xmlns=\"codebase\">mibelix.testa.dll</dll><dll xmlns=\"tlb\">mibelix.testb.dll</dll>"
            + "<dll xmlns=\"codebase\">mibelix.kaputt.dll</dll><dll xmlns=\"codebase\">mibelix.fehlt.dll</dll></data>";

        static string Folder(string config)
        {
            string dir = Path.Combine(Path.GetTempPath(), "valrafen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "tmp"));
            File.WriteAllText(Path.Combine(dir, "registerConfig.xml"), config);
            TestDll(dir, "Mibelix.TestA", GuidA, "1.2.3.4");
            TestDll(dir, "Mibelix.TestB", GuidB, "1.2.3.5");
            File.WriteAllText(Path.Combine(dir, "mibelix.kaputt.dll"), "no assembly");
            EmitHost(dir);
            return dir;
        }

        // a small assembly with one COM-visible class and a file version (file name in lower case, as the code looks for it)
        internal static void TestDll(string dir, string name, string guid, string fileVersion)
        {
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, dir);
            ab.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { fileVersion }));
            ab.DefineVersionInfoResource();
            string file = name.ToLowerInvariant() + ".dll";
            var tb = ab.DefineDynamicModule(file, file).DefineType(name + ".Klasse", TypeAttributes.Public | TypeAttributes.Class);
            tb.SetCustomAttribute(new CustomAttributeBuilder(typeof(GuidAttribute).GetConstructor(new[] { typeof(string) }), new object[] { guid.Trim('{', '}') }));
            tb.DefineDefaultConstructor(MethodAttributes.Public);
            tb.CreateType();
            ab.Save(file);
        }

        static void EmitHost(string dir)
        {
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Host"), AssemblyBuilderAccess.Save, dir);
            var tb = ab.DefineDynamicModule("Host.exe", "Host.exe").DefineType("Host", TypeAttributes.Public);
            var main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
            var il = main.GetILGenerator();
            il.Emit(OpCodes.Ldstr, new Uri(typeof(ValraFenJobs).Assembly.CodeBase).LocalPath);
            il.Emit(OpCodes.Call, typeof(Assembly).GetMethod("LoadFrom", new[] { typeof(string) }));
            il.Emit(OpCodes.Ldstr, typeof(ValraFenJobs).FullName);
            il.Emit(OpCodes.Callvirt, typeof(Assembly).GetMethod("GetType", new[] { typeof(string) }));
            il.Emit(OpCodes.Ldstr, "Main");
            il.Emit(OpCodes.Callvirt, typeof(Type).GetMethod("GetMethod", new[] { typeof(string) }));
            il.Emit(OpCodes.Ldnull);
            il.Emit(OpCodes.Ldc_I4_1);
            il.Emit(OpCodes.Newarr, typeof(object));
            il.Emit(OpCodes.Dup);
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Stelem_Ref);
            il.Emit(OpCodes.Callvirt, typeof(MethodBase).GetMethod("Invoke", new[] { typeof(object), typeof(object[]) }));
            il.Emit(OpCodes.Unbox_Any, typeof(int));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main);
            ab.Save("Host.exe");
        }

        static void Run(string job, string config = Config)
        {
            string dir = Folder(config);
            var psi = new ProcessStartInfo("mono", "Host.exe " + job)
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "reg");
            psi.EnvironmentVariables["TMPDIR"] = Path.Combine(dir, "tmp");
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000)) p.Kill();
                Assert.True(p.HasExited && p.ExitCode == 0, job + " failed:\n" + err.Result + output);
            }
            Directory.Delete(dir, true);
        }

        [Fact] public void ListsTheRegistrableDllsOfTheProgramFolder() => Run(nameof(ValraFenJobs.ListsDlls));
        [Fact] public void ChoosesAnotherFolder() => Run(nameof(ValraFenJobs.ChoosesFolder));
        [Fact] public void SelectsAndDeselectsAll() => Run(nameof(ValraFenJobs.SelectsAndDeselectsAll));
        [Fact] public void RegistersTheCheckedDllsAndWritesTheRegistryEntry() => Run(nameof(ValraFenJobs.Registers));
        [Fact] public void ShiftUnregistersOnly() => Run(nameof(ValraFenJobs.ShiftUnregisters));
        [Fact] public void CtrlRegistersOnly() => Run(nameof(ValraFenJobs.CtrlRegisters));
        [Fact] public void NetworkFolderSetsTheCodeGroupBeforeRegistering() => Run(nameof(ValraFenJobs.Netzwerk));
        [Fact] public void FailedRegistrationShowsTheReportAndWritesNoEntry() =>
            Run(nameof(ValraFenJobs.FailureAndReport), "<data><dll xmlns=\"gibtsnicht\">mibelix.testa.dll</dll></data>");
        // other.dll (loaded, not listed) first: the listed DLLs still fill rows 1, 2
        [Fact] public void AssemblyInfoWindowShowsFileAndRegistryVersions() =>
            Run(nameof(ValraFenJobs.AssemblyInfo), Config.Replace("<data>", "<data><dll xmlns=\"codebase\">other.dll</dll>"));
        [Fact] public void ClosingTheWindowDeletesTheToolCopies() => Run(nameof(ValraFenJobs.ClosesWindow));
        [Fact] public void ExitButtonEndsTheProgram() => Run(nameof(ValraFenJobs.ExitButton));

        // a DLL of the configuration that is loaded but not listed (no "mibelix" in its path) must not shift the others
        [Fact]
        public void RegistersTheListedDllWhenAnEarlierOneIsNotListed() =>
            Run(nameof(ValraFenJobs.UnlistedDllBefore), "<data><dll xmlns=\"codebase\">other.dll</dll><dll xmlns=\"codebase\">mibelix.testa.dll</dll></data>");
    }

    // Runs in the child process (see ValraFenTests); each job starts frmMain as Program.Main does.
    public static class ValraFenJobs
    {
        static readonly List<string> dialogs = new List<string>();   // dialogs seen (and closed) by the closer
        static string folderToChoose;

        public static int Main(string[] args)
        {
            try
            {
                typeof(ValraFenJobs).GetMethod(args[0]).Invoke(null, null);
                return 0;
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException);
                return 1;
            }
        }

        static T Get<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        static frmMain Open(string programmPfad = null)
        {
            var closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (s, e) => CloseDialogs();
            closer.Start();
            var form = new frmMain();
            if (programmPfad != null)
                typeof(frmMain).GetField("programmPfad", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, programmPfad);
            form.Show();
            Application.DoEvents();
            return form;
        }

        // notes and closes every window besides frmMain; a folder dialog gets folderToChoose and OK
        static void CloseDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is frmMain) && f.Visible).ToList())
            {
                var owner = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
                if (owner is FolderBrowserDialog fbd)
                {
                    dialogs.Add("Ordner");
                    fbd.SelectedPath = folderToChoose;
                    f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    continue;
                }
                dialogs.Add(f.GetType().Name + ": " + f.Text + " | " + string.Join(" | ", AllTexts(f)));
                f.Close();
            }
        }

        static IEnumerable<string> AllTexts(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x.Name + "=" + x.Text }.Concat(AllTexts(x)));

        static List<string> Listed(frmMain form) => Get<CheckedListBox>(form, "cbListDlls").Items.Cast<string>().ToList();

        // clicks "DLLs registrieren" with the modifier key held (as Mono's X11 keyboard state shows it) and waits for the end
        static void Register(frmMain form, Keys modifier = Keys.None)
        {
            var keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(null);
            var keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            int vk = modifier == Keys.Shift ? 0x10 : 0x11;
            dialogs.Clear();
            if (modifier != Keys.None) keys[vk] = 0x80;
            Get<Button>(form, "btnRegister").PerformClick();
            keys[vk] = 0;
            var wait = Stopwatch.StartNew();
            while (!dialogs.Any(d => d.Contains(": DLL Registrierung")) && wait.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            Assert.Contains(dialogs, d => d.Contains(": DLL Registrierung"));
        }

        static string Status(frmMain form) => Get<System.Windows.Forms.Label>(form, "lblVorgang").Text;

        static string Report => string.Join("\n", frmMain.cmdAusgaben);

        static string ServerValue(string guid, string name)
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + guid + @"\InprocServer32"))
                return (string)key?.GetValue(name);
        }

        static string Entry(string dll)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MIBELIX AG\MIBELIX-OPTIFI"))
                return (string)key?.GetValue(dll);
        }

        public static void ListsDlls()
        {
            var form = Open();
            Assert.Equal(new[] { "mibelix.testa.dll", "mibelix.testb.dll" }, Listed(form));
            Assert.Equal(2, Get<CheckedListBox>(form, "cbListDlls").CheckedItems.Count);
            Assert.Equal("Gefundene DLLs", Get<GroupBox>(form, "groupBox1").Text);
            Assert.Equal(Application.StartupPath, Get<TextBox>(form, "txtPfadAktuell").Text);
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "regasm.exe")));
        }

        public static void ChoosesFolder()
        {
            var form = Open();
            folderToChoose = Path.Combine(Application.StartupPath, "anderer");
            Directory.CreateDirectory(folderToChoose);
            File.Copy(Path.Combine(Application.StartupPath, "mibelix.testb.dll"), Path.Combine(folderToChoose, "mibelix.testb.dll"));
            Get<Button>(form, "btnOpenFolderBrowserDialog").PerformClick();
            Assert.Contains("Ordner", dialogs);
            Assert.Equal(folderToChoose, Get<TextBox>(form, "txtPfadAktuell").Text);
            Assert.Equal(new[] { "mibelix.testb.dll" }, Listed(form));
            Register(form);
            Assert.Equal("1.2.3.5", Entry("mibelix.testb.dll"));
            Assert.Equal("Mibelix.TestB.Klasse", ServerValue(ValraFenTests.GuidB, "Class"));
            Assert.Contains(folderToChoose + "\\mibelix.testb.dll", Report);
        }

        public static void SelectsAndDeselectsAll()
        {
            var form = Open();
            var list = Get<CheckedListBox>(form, "cbListDlls");
            Get<Button>(form, "btnDeSelectAll").PerformClick();
            Assert.Empty(list.CheckedItems);
            Get<Button>(form, "btnRegister").PerformClick();
            Assert.Contains(dialogs, d => d.Contains(": DLL auswählen"));
            Assert.DoesNotContain("Befehl", Report);
            Get<Button>(form, "btnSelectAll").PerformClick();
            Assert.Equal(2, list.CheckedItems.Count);
        }

        public static void Registers()
        {
            var form = Open();
            Get<CheckedListBox>(form, "cbListDlls").SetItemChecked(1, false);
            Register(form);
            Assert.Equal("Registrierung erfolgreich abgeschlossen.", Status(form));
            Assert.Equal("Mibelix.TestA.Klasse", ServerValue(ValraFenTests.GuidA, "Class"));
            Assert.Equal(new Uri(Path.Combine(Application.StartupPath, "mibelix.testa.dll")).AbsoluteUri, ServerValue(ValraFenTests.GuidA, "CodeBase"));
            Assert.Null(ServerValue(ValraFenTests.GuidB, "Class"));
            Assert.Equal("1.2.3.4", Entry("mibelix.testa.dll"));
            Assert.Null(Entry("mibelix.testb.dll"));
            // first unregistered, then registered with the switch of registerConfig.xml
            Assert.Matches(@"testa\.dll"" /unregister[\s\S]*testa\.dll"" /codebase", Report);
        }

        public static void ShiftUnregisters()
        {
            var form = Open();
            Register(form);
            Assert.NotNull(ServerValue(ValraFenTests.GuidA, "Class"));
            Register(form, Keys.Shift);
            Assert.Equal("Deregistrierung erfolgreich abgeschlossen.", Status(form));
            Assert.DoesNotContain("/codebase", Report);
            Assert.Null(ServerValue(ValraFenTests.GuidA, "Class"));
            Assert.Null(ServerValue(ValraFenTests.GuidB, "Class"));
        }

        public static void CtrlRegisters()
        {
            var form = Open();
            Register(form, Keys.Control);
            Assert.Equal("Registrierung erfolgreich abgeschlossen.", Status(form));
            Assert.DoesNotContain("/unregister", Report);
            Assert.Contains("testb.dll\" /tlb", Report);
            Assert.Equal("Mibelix.TestB.Klasse", ServerValue(ValraFenTests.GuidB, "Class"));
            Assert.Equal("1.2.3.5", Entry("mibelix.testb.dll"));
        }

        // a program folder whose drive can't be told (on Windows a UNC share; here a relative path) counts as a network installation
        public static void Netzwerk()
        {
            var form = Open(".");
            Assert.Equal(frmMain.Version.Netzwerk, frmMain.version);
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "CasPol.exe")));
            Register(form);
            Assert.Equal("Registrierung erfolgreich abgeschlossen.", Status(form));
            using (var group = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CasPol\Machine\All_Code"))
                Assert.Equal("FullTrust", group.GetValue(@".\mibelix.testa.dll"));
            Assert.Matches(@"-addgroup All_Code -url "".\\mibelix.testa.dll"" FullTrust[\s\S]*testa\.dll"" /codebase", Report);
            form.Close();
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "CasPol.exe")));
        }

        public static void FailureAndReport()
        {
            var form = Open();
            Register(form);
            Assert.Equal("Fehler bei der Registrierung.", Status(form));
            Assert.Null(Entry("mibelix.testa.dll"));
            // the report opens by itself after a failure and again from "Bericht anzeigen"
            string report = dialogs.Single(d => d.StartsWith("dlgCmdAusgaben"));
            Assert.Contains("mibelix.testa.dll\" /gibtsnicht", report);
            Assert.Contains("RegAsm : error", report);
            dialogs.Clear();
            Get<Button>(form, "btnShowReport").PerformClick();
            Assert.Equal(report, dialogs.Single());
        }

        public static void AssemblyInfo()
        {
            File.Copy(Path.Combine(Application.StartupPath, "mibelix.testb.dll"), Path.Combine(Application.StartupPath, "other.dll"));
            var form = Open();
            Register(form);
            dialogs.Clear();
            var info = Get<PictureBox>(form, "showInfo");
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(info, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            string window = dialogs.Single();
            Assert.StartsWith("frmShowAssemblyInfos", window);
            Assert.Contains("lblDLL1=mibelix.testa.dll", window);
            Assert.Contains("lblVers1=1.2.3.4", window);
            Assert.Contains("lblVersReg1=1.2.3.4", window);
            Assert.Contains("lblVersReg2=1.2.3.5", window);
        }

        public static void ClosesWindow()
        {
            var form = new frmMain();
            form.Shown += (s, e) => form.BeginInvoke((Action)form.Close);
            Application.Run(form);
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "regasm.exe")));
        }

        public static void ExitButton()
        {
            var form = new frmMain();
            form.Shown += (s, e) => form.BeginInvoke((Action)Get<Button>(form, "btnExitProgramm").PerformClick);
            Application.Run(form);
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "regasm.exe")));
        }

        public static void UnlistedDllBefore()
        {
            string other = Path.Combine(Application.StartupPath, "other.dll");
            File.Copy(Path.Combine(Application.StartupPath, "mibelix.testb.dll"), other);
            var form = Open();
            Assert.Equal(new[] { "mibelix.testa.dll" }, Listed(form));
            Register(form);
            Assert.Equal("Mibelix.TestA.Klasse", ServerValue(ValraFenTests.GuidA, "Class"));
            Assert.Equal("1.2.3.4", Entry("mibelix.testa.dll"));
        }
    }
}
