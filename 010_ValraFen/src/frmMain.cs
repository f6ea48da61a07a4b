/*
 * Lets the user pick a folder, finds the assemblies named in registerConfig.xml in it, lists the
 * matching ones in a checked list, and then unregisters or registers the checked ones. It does
 * this by running a temp copy of the runtime's regasm.exe inside a BackgroundWorker. Loading a
 * folder (loadRegAsmAndShowDLLs) fills three parallel arrays (filePaths, befehleRegister and
 * isValidNetAssembly), uses the drive type to decide whether CasPol.exe is also copied and run,
 * and sets the programm value. These arrays must be filled before the worker runs. The worker
 * appends each tool's command line, stdout and stderr to the shared cmdAusgaben list and sets
 * fehlerCommandExecute whenever stderr has text. When the run finishes the list goes to the log,
 * and only a run with no stderr output writes the file versions of the checked assemblies into the
 * registry; closing the form is refused while the worker runs, and otherwise the temp tool copies
 * are deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using ValraFen.Properties;

namespace ValraFen
    {
        public class frmMain : Form
            {


            /// <summary>
            /// Holds the stdout text of the last regasm run; registerDLL and unregisterDLL both
            /// overwrite it, input and fehler on every run.
            /// </summary>
            private string output = null;
            /// <summary>
            /// Command, stdout and stderr text of the last CasPol run, written only by setPolicies
            /// and copied into cmdAusgaben right after the process ends.
            /// </summary>
            private string outputCasPol = null;
            private string inputCasPol = null;
            private string fehlerCasPol = null;
            private string input = null;
            private string fehler = null;
            /// <summary>
            /// Source path of CasPol.exe in the runtime directory; fileDestCasPol holds its copy in
            /// the user temp folder. Both are set only when the loaded folder is on a network
            /// drive.
            /// </summary>
            private string dirCasPol = null;
            /// <summary>
            /// Same pair for regasm.exe: dirRegAsm is the runtime copy, and fileDest is the temp
            /// copy that registerDLL and unregisterDLL start and that frmMain_FormClosing deletes.
            /// </summary>
            private string dirRegAsm = null;
            private string fileDestCasPol = null;
            private string fileDest = null;
            /// <summary>
            /// Separator appended to cmdAusgaben after each regasm run, so the report shows where
            /// one command's output ends.
            /// </summary>
            private string ende = "------------------------------------------------------------------------------------";
            /// <summary>
            /// Initial folder shown and scanned at start-up: the directory the executable was
            /// started from.
            /// </summary>
            private string programmPfad = Application.StartupPath;
            /// <summary>
            /// Full paths of the assemblies from registerConfig.xml that exist in the current
            /// folder and could be loaded; index i here matches befehleRegister[i] and
            /// isValidNetAssembly[i].
            /// </summary>
            public static string[] filePaths;
            /// <summary>
            /// Set by the name scan at the end of loadRegAsmAndShowDLLs and read by
            /// updateRegistryKey to pick the registry subkey.
            /// </summary>
            public static MIBELIXProgramm programm;
            /// <summary>
            /// Netzwerk when the scanned folder is on a network drive; decides whether CasPol runs
            /// before each registration and whether its temp copy is made and later deleted.
            /// </summary>
            public static Version version;
            /// <summary>
            /// Set by any command that writes to stderr, reset at each register click, and checked
            /// in bgW_RunWorkerCompleted to choose the error path or the success path.
            /// </summary>
            private bool fehlerCommandExecute = false;
            /// <summary>
            /// Chosen from the modifier keys at the moment of the register click, then read by the
            /// worker and by the completion handler.
            /// </summary>
            private Mode mode = Mode.Multi;
            /// <summary>
            /// Report text of the current run: the OS version and date, then for each command its
            /// command line, stdout, stderr and a separator; cleared at each register click.
            /// </summary>
            public static List<string> cmdAusgaben = new List<string>();
            /// <summary>
            /// True for each filePaths entry that passed the name filter and was added to
            /// cbListDlls; the list holds exactly the true entries in the same order, which
            /// dllChecked relies on.
            /// </summary>
            public static bool[] isValidNetAssembly;
            /// <summary>
            /// Regasm switch for each child node of registerConfig.xml, at the same index as the
            /// DLL name returned by dllsToSearch; reassigned on every call of that method.
            /// </summary>
            private string[] befehle;
            /// <summary>
            /// Regasm switch for each filePaths entry, copied from befehle for the assemblies that
            /// were found and loaded.
            /// </summary>
            private string[] befehleRegister;
            private CheckedListBox cbListDlls = null;
            private Label label2 = null;
            private Button btnRegister = null;
            private TextBox txtPfadAktuell = null;
            private Label lblVorgang = null;
            private System.ComponentModel.BackgroundWorker bgW;

            /// <summary>
            /// Paths and switches of assemblies whose Assembly.LoadFrom failed with an exception
            /// from mscorlib; both lists grow on every folder load and are never cleared.
            /// </summary>
            private List<string> dllsAndererLaufzeit = new List<string>();
            private List<string> dllsBefehlAndererLaufzeit = new List<string>();
            private GroupBox groupBox1;
            private PictureBox pictureBox1;
            private Button btnSelectAll;
            private Button btnDeSelectAll;
            private Button btnOpenFolderBrowserDialog;
            private Button btnExitProgramm;
            private Button btnShowReport;
            private PictureBox showInfo;
            private System.ComponentModel.IContainer components = null;

            // aufzählungstypen
            public enum Mode
                {
                /// <summary>
                /// Register runs only the registration pass, Unregister only the unregister pass,
                /// and Multi unregisters all checked assemblies and then registers them again.
                /// </summary>
                Register,
                Unregister,
                Multi
                }

            /// <summary>
            /// Because OPTIFI is the first member, it is the value of the static programm field
            /// before any scan assigns one.
            /// </summary>
            public enum MIBELIXProgramm
                {
                OPTIFI,
                BAS,
                SYLENO
                }

            /// <summary>
            /// Netzwerk is the first member, so the static version field holds it until a fixed
            /// drive sets Einplatz.
            /// </summary>
            public enum Version
                {
                Netzwerk,
                Einplatz
                }

            /// <summary>
            /// Hauptfenster
            /// </summary>
            public frmMain()
                {
                // The designer sets StartPosition to CenterParent; the assignment below runs after
                // InitializeComponent, so CenterScreen wins.
                InitializeComponent();

                // Fenster immer in die Mitte
                this.StartPosition = FormStartPosition.CenterScreen;

                }

            // Fenster laden
            private void frmMain_Load(object sender, EventArgs e)
                {
                // Log
                logWriter.Path = Path.Combine(Application.StartupPath, "ValraFen.log");

                // Deleting the existing log file makes each program start begin a fresh log; the
                // log path is set before the first Log call in this method.
                if (File.Exists(logWriter.Path))
                    {
                    File.Delete(logWriter.Path);
                    }

                // The window title shows the assembly version of this executable.
                this.Text = "ValraFen - " + Assembly.GetExecutingAssembly().GetName().Version;
                Log.WriteValue("Versionssnummer: ", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                lblVorgang.Text = "";

                txtPfadAktuell.Text = programmPfad;
                Log.WriteValue("Pfad aktuell: " + programmPfad);

                // Loading can fail, for example when registerConfig.xml is missing, because
                // XmlDocument.Load then throws. The error is logged and shown, and the form stays
                // open with whatever was loaded up to that point.
                try
                    {
                    loadRegAsmAndShowDLLs();
                    }
                catch (Exception ex)
                    {
                    Log.Write("Fehler frmMain_Load()");
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);
                    MessageBox.Show(ex.Message);
                    }

                }

            // button zum registrieren
            // reset fehlerCommandExecute
            // reset cmdauswgabe
            //reset anzeiger
            //Abhängig von TasteSelektiereAction
            private void btnRegister_Click(object sender, EventArgs e)
                {
                // Clears the result icon, status text and report access left over from the
                // previous run before anything else happens.
                if (pictureBox1.Image != null) pictureBox1.Image = null; // picture ausblenden
                lblVorgang.Text = "";
                btnShowReport.Enabled = false;
                showInfo.Enabled = false;

                fehlerCommandExecute = false;

                // prüfe ob mindestens eine dll ausgewählt ist, sonst wird eine Meldung gebracht
                bool anwahlInClickEvent = false;

                // The report is rebuilt on each click, starting with the OS version string and the
                // current date.
                cmdAusgaben.Clear();
                cmdAusgaben.Add(Environment.OSVersion.VersionString);
                cmdAusgaben.Add(Environment.NewLine);
                cmdAusgaben.Add("Datum: " + DateTime.Now.ToString());
                cmdAusgaben.Add(Environment.NewLine);


                // The loop stops at the first checked item; the worker later decides entry by
                // entry through dllChecked.
                for (int i = 0; i < cbListDlls.Items.Count; i++)
                    {
                    if (cbListDlls.GetItemCheckState(i) == CheckState.Checked)
                        {
                        anwahlInClickEvent = true;
                        break;
                        }
                    }

                // wenn überhaupt angewählt dann
                if (anwahlInClickEvent)
                    {
                    try
                        {
                        // setze Cursor
                        this.Cursor = Cursors.WaitCursor;

                        // Lade pic in Formular
                        pictureBox1.Image = Resources.progress;

                        // Fortschritt anzeigen
                        lblVorgang.Text = "Registrierung wird durchgeführt...";

                        // button buttonRegistry diable
                        btnRegister.Enabled = false;

                        // setze modus auf multi
                        mode = Mode.Multi;

                        // wenn shift gedrückt ist
                        if (Control.ModifierKeys == Keys.Shift)
                            {
                            // ModifierKeys is compared for equality, so Shift alone gives
                            // Unregister, Ctrl alone gives Register, and no modifier or a
                            // combination such as Shift+Ctrl keeps Multi.
                            mode = Mode.Unregister;

                            // ausgabe für meldungsfenster
                            lblVorgang.Text = "Deregistrierung wird durchgeführt...";
                            }

                        // wenn strg gedrückt ist
                        if (Control.ModifierKeys == Keys.Control)
                            {
                            mode = Mode.Register;

                            // ausgabe für meldungsfenster
                            lblVorgang.Text = "Registrierung wird durchgeführt...";
                            }

                        // wenn kein Thread gestartet ist
                        if (!bgW.IsBusy)
                            {
                            // checkliste während der Verarbeitung nicht auswählbar
                            cbListDlls.SelectionMode = SelectionMode.None;

                            // DoWork runs on a thread-pool thread; the button stays disabled and
                            // the list stays unselectable until bgW_RunWorkerCompleted resets
                            // them.
                            bgW.RunWorkerAsync();
                            }


                        }
                    catch (Exception ex)
                        {
                        // An exception while preparing the run is logged and shown as a stack
                        // trace, and the worker is then not started from this click.
                        Log.Write(ex.Message);
                        Log.Write(ex.StackTrace);

                        MessageBox.Show(ex.StackTrace);
                        }
                    }

                // keiner ausgewählt
                if (!anwahlInClickEvent && cbListDlls.Items.Count > 0)
                    {
                    // "eine dll auswählen"
                    MessageBox.Show("Bitte mindestens eine DLL auswählen.", "DLL auswählen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }


                }

            // setze caspol policies
            private void setPolicies(string dllName)
                {
                try
                    {
                    // setPolicies is called only for network folders, where fileDestCasPol holds
                    // the temp CasPol path.
                    if (fileDestCasPol != "")
                        {
                        // wegen Leerzeichen in Anführungszeichen setzen
                        dllName = '"' + dllName + '"';

                        // The path was wrapped in quotes above so that spaces in folder names stay
                        // a single argument.
                        Process processCasPol = new Process();
                        processCasPol.StartInfo.FileName = fileDestCasPol;
                        // CasPol switches: -pp off suppresses its confirmation prompt, -machine
                        // selects the machine policy level, and -addgroup All_Code adds a child
                        // code group whose membership condition is this URL, with the FullTrust
                        // permission set.
                        processCasPol.StartInfo.Arguments = "-pp off -machine -addgroup All_Code -url " + dllName + " FullTrust";
                        processCasPol.StartInfo.UseShellExecute = false;
                        processCasPol.StartInfo.CreateNoWindow = true;
                        // Standard output and error are redirected so their text can go into the
                        // report instead of a console window.
                        processCasPol.StartInfo.RedirectStandardOutput = true;
                        processCasPol.StartInfo.RedirectStandardError = true;
                        processCasPol.StartInfo.RedirectStandardInput = true;

                        processCasPol.Start();

                        inputCasPol = "- - - - - - - - - SetPolicies - - - - - - - - -" + Environment.NewLine + "Befehl: " + fileDestCasPol + " -pp off -machine -addgroup All_Code -url " + dllName + " FullTrust";
                        // Both streams are read to the end before WaitForExit, so this call blocks
                        // until CasPol has closed its output.
                        outputCasPol = processCasPol.StandardOutput.ReadToEnd();
                        fehlerCasPol = processCasPol.StandardError.ReadToEnd();

                        processCasPol.WaitForExit();

                        if (inputCasPol != "")
                            {
                            cmdAusgaben.Add(inputCasPol);
                            }

                        if (outputCasPol != "")
                            {
                            cmdAusgaben.Add(outputCasPol);
                            }

                        // Any stderr text, even a warning, marks the whole run as failed.
                        if (fehlerCasPol != "")
                            {
                            cmdAusgaben.Add(fehlerCasPol);
                            fehlerCommandExecute = true;
                            }

                        // Closing marker that separates the CasPol block in the report from the
                        // regasm output that follows.
                        cmdAusgaben.Add("- - - - - - - - - SetPoliciesEnd - - - - - - - - -");
                        }


                    }
                catch (Exception ex)
                    {
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);

                    MessageBox.Show(ex.StackTrace);
                    }
                }


            // registriert dll mit regAsm
            private void registerDLL(string dllName, string dllRegisterBefehl)
                {
                try
                    {
                    // fileDest is assigned in loadRegAsmAndShowDLLs before any run can start.
                    if (fileDest != "")
                        {
                        // wegen Leerzeichen in Anführungszeichen setzen

                        dllName = '"' + dllName + '"';

                        // The quoted path keeps spaces in folder names within one regasm argument.
                        Process processRegAsm = new Process();
                        processRegAsm.StartInfo.FileName = fileDest;
                        // The switch comes from the XML namespace of the DLL's entry; for a switch
                        // value of codebase the arguments become the quoted path followed by "
                        // /codebase".
                        string dllRegister = " /" + dllRegisterBefehl;
                        processRegAsm.StartInfo.Arguments = dllName + dllRegister;
                        processRegAsm.StartInfo.UseShellExecute = false;
                        processRegAsm.StartInfo.CreateNoWindow = true;
                        processRegAsm.StartInfo.RedirectStandardOutput = true;
                        processRegAsm.StartInfo.RedirectStandardError = true;
                        processRegAsm.StartInfo.RedirectStandardInput = true;

                        processRegAsm.Start();

                        // The logged command line uses the quoted path, matching what regasm
                        // received.
                        input = "Befehl: " + fileDest + " " + dllName + dllRegister + Environment.NewLine;
                        output = processRegAsm.StandardOutput.ReadToEnd();
                        fehler = processRegAsm.StandardError.ReadToEnd();

                        processRegAsm.WaitForExit();

                        if (input != "")
                            {
                            cmdAusgaben.Add(input);
                            }

                        if (output != "")
                            {
                            cmdAusgaben.Add(output);
                            }

                        // As with CasPol, any text on stderr sets the error flag for the whole
                        // run.
                        if (fehler != "")
                            {
                            cmdAusgaben.Add(fehler);
                            fehlerCommandExecute = true;
                            }

                        cmdAusgaben.Add(ende);
                        }


                    }
                catch (Exception ex)
                    {
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);
                    MessageBox.Show(ex.StackTrace);
                    }


                }

            // liest die registerConfig.xml: Textinhalt der Knoten = DLL-Name, Namespace = Registrierbefehl
            // speichert die Dlls als namen im Array
            // speichert den Register  Befehl in Befehle Array
            private string[] dllsToSearch()
                {
                string[] dlls;

                // Re-reads registerConfig.xml from the executable's folder on every call.
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops the document from fetching external DTDs or entities
                // while loading.
                doc.XmlResolver = null;
                doc.Load(Application.StartupPath + "\\registerConfig.xml");

                // The root element must be named data; if it is missing, SelectSingleNode returns
                // null and the next line throws.
                XmlNode node = doc.SelectSingleNode("data");
                XmlNodeList nodeList = node.ChildNodes;

                // Every child node counts, so comment nodes under data would also become entries,
                // with their text as the name and an empty namespace.
                dlls = new string[nodeList.Count];

                befehle = new string[nodeList.Count];
                for (int i = 0; i < nodeList.Count; i++)
                    {
                    System.Console.WriteLine(nodeList.Item(i).InnerText);
                    dlls[i] = nodeList.Item(i).InnerText;   // text inhalt = dll name
                    // The regasm switch is taken from the element's namespace URI, not from an
                    // attribute; an element with no namespace gives an empty string.
                    befehle[i] = nodeList.Item(i).NamespaceURI;
                    }

                return dlls;
                }

            // deregistriert dll mit regAsm
            private void unregisterDLL(string dllName)
                {
                // Unlike registerDLL, this method does not check fileDest first and always passes
                // /unregister, whatever switch the XML gives.
                try
                    {
                    // wegen Leerzeichen in Anführungszeichen setzen
                    dllName = '"' + dllName + '"';

                    Process processRegAsm = new Process();
                    processRegAsm.StartInfo.FileName = fileDest;
                    processRegAsm.StartInfo.Arguments = dllName + " /unregister";
                    processRegAsm.StartInfo.UseShellExecute = false;
                    processRegAsm.StartInfo.CreateNoWindow = true;
                    processRegAsm.StartInfo.RedirectStandardOutput = true;
                    processRegAsm.StartInfo.RedirectStandardError = true;
                    processRegAsm.StartInfo.RedirectStandardInput = true;

                    processRegAsm.Start();

                    // The report line shows the same quoted path and switch that were passed to
                    // regasm.
                    input = "Befehl: " + fileDest + " " + dllName + " /unregister" + Environment.NewLine;
                    output = processRegAsm.StandardOutput.ReadToEnd();
                    fehler = processRegAsm.StandardError.ReadToEnd();

                    processRegAsm.WaitForExit();

                    if (input != "")
                        {
                        cmdAusgaben.Add(input);
                        }

                    if (output != "")
                        {
                        cmdAusgaben.Add(output);
                        }

                    if (fehler != "")
                        {
                        cmdAusgaben.Add(fehler);
                        // Any stderr output while unregistering also marks the run as failed.
                        fehlerCommandExecute = true;
                        }

                    cmdAusgaben.Add(ende);
                    }
                catch (Exception ex)
                    {
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);

                    MessageBox.Show(ex.StackTrace);
                    }



                }


            // wenn die Form geschlossen wird
            // lösche den temp kopierten regasm
            // dito caspol
            // und beende das Programm
            private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
                {
                // Closing is cancelled while the worker runs, so the temp tool copies are not
                // deleted while one of them may be executing.
                if (bgW.IsBusy)
                    {
                    e.Cancel = true;
                    }

                if (!bgW.IsBusy)
                    {
                    if (File.Exists(fileDest))
                        {
                        File.Delete(fileDest);
                        }

                    // The CasPol copy exists only when the folder loaded last was a network
                    // folder.
                    if (version == Version.Netzwerk)
                        {
                        if (File.Exists(fileDestCasPol))
                            {
                            File.Delete(fileDestCasPol);
                            }
                        }
                    }


                }


            // wenn der hintergrundprozess läuft
            private void bgW_DoWork(object sender, DoWorkEventArgs e)
                {
                // deregistrieren und registrieren
                if (mode == Mode.Multi)
                    {
                    // im listBox alle gecheckten dlls unregistrieren
                    // unregistrieren
                    for (int i = 0; i < filePaths.Length; i++)
                        {
                        // dllChecked filters out entries that are not in the list and entries the
                        // user left unchecked.
                        if (dllChecked(i))
                            {
                            if (isValidNetAssembly[i])
                                unregisterDLL(filePaths[i]);

                            }

                        }

                    // registrieren
                    for (int i = 0; i < filePaths.Length; i++)
                        {
                        // This registration pass starts only after every checked assembly has been
                        // unregistered in the loop above.
                        if (dllChecked(i))
                            {
                            if (isValidNetAssembly[i])
                                {
                                // policy registrieren bei netzwerklaufwerk
                                if (version == Version.Netzwerk)
                                    {
                                    // On network folders the FullTrust code group is added before
                                    // regasm runs on the same file.
                                    setPolicies(filePaths[i]);
                                    }

                                // befehleRegister[i] belongs to the same entry as filePaths[i], so
                                // each assembly gets its own switch from the XML.
                                registerDLL(filePaths[i], befehleRegister[i]);
                                }

                            }

                        }
                    }

                // deregsitrieren
                if (mode == Mode.Unregister)
                    {
                    // Unregister mode runs only the unregister pass, with no CasPol call.
                    for (int i = 0; i < filePaths.Length; i++)
                        {
                        if (dllChecked(i))
                            {
                            if (isValidNetAssembly[i])
                                unregisterDLL(filePaths[i]);
                            }
                        }
                    }

                // registrieren
                if (mode == Mode.Register)
                    {
                    // Register mode runs only the registration pass, including CasPol on network
                    // folders.
                    for (int i = 0; i < filePaths.Length; i++)
                        {
                        if (dllChecked(i))
                            {
                            if (isValidNetAssembly[i])
                                {
                                // policy registrieren bei netzwerklaufwerk
                                if (version == Version.Netzwerk)
                                    {
                                    setPolicies(filePaths[i]);
                                    }

                                registerDLL(filePaths[i], befehleRegister[i]);
                                }
                            }
                        }
                    }

                }

            // bgW cancelWorker
            // btn enable
            // Cursor zurücksetzen
            // cmdAusgaben ins Log schreiben
            // wenn fehler beim registrieren kommt: Meldung und Bericht anzeigen
            // sonst registry aktualisieren und Erfolg melden

            private void bgW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                string ausgaben;
                if (this.bgW.IsBusy)
                {
                    this.bgW.CancelAsync();
                    this.bgW.Dispose();
                }
                this.btnRegister.Enabled = true;
                this.Cursor = Cursors.Default;
                ausgaben = "";
                // Joins every non-empty entry, each followed by a line break; both branches add
                // the same text. Example: entries A, empty, B give A, newline, B, newline.
                for (int i = 0; i < frmMain.cmdAusgaben.Count; i++)
                {
                    if ((frmMain.cmdAusgaben[i] != "") && (i == 0))
                    {
                        ausgaben = (ausgaben + frmMain.cmdAusgaben[i]) + Environment.NewLine;
                    }
                    if ((frmMain.cmdAusgaben[i] != "") && (i > 0))
                    {
                        ausgaben = (ausgaben + frmMain.cmdAusgaben[i]) + Environment.NewLine;
                    }
                }
                // The whole report text of the run is written to the log, whatever the outcome.
                Log.Write(ausgaben);
                if (this.fehlerCommandExecute)
                {
                    // The status text depends on the mode: Multi and Register report as
                    // registration, Unregister as deregistration.
                    if ((this.mode == frmMain.Mode.Multi) || (this.mode == frmMain.Mode.Register))
                    {
                        this.lblVorgang.Text = "Fehler bei der Registrierung.";
                    }
                    if (this.mode == frmMain.Mode.Unregister)
                    {
                        this.lblVorgang.Text = "Fehler bei Deregistrierung.";
                    }
                    this.pictureBox1.Image = Resources.noOk;
                    MessageBox.Show("Fehler bei der Registrierung.", "DLL Registrierung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // On failure the report dialog opens right after the message box.
                    dlgCmdAusgaben dlgCmdAusgaben = new dlgCmdAusgaben();
                    dlgCmdAusgaben.StartPosition = FormStartPosition.CenterParent;
                    dlgCmdAusgaben.ShowDialog();
                }
                if (!this.fehlerCommandExecute)
                {
                    // Registry values are written only when no command wrote to stderr, and before
                    // the success message appears.
                    this.updateRegistryKey();
                    if ((this.mode == frmMain.Mode.Multi) || (this.mode == frmMain.Mode.Register))
                    {
                        this.lblVorgang.Text = "Registrierung erfolgreich abgeschlossen.";
                    }
                    if (this.mode == frmMain.Mode.Unregister)
                    {
                        this.lblVorgang.Text = "Deregistrierung erfolgreich abgeschlossen.";
                    }
                    this.pictureBox1.Image = Resources.ok;
                    MessageBox.Show("Erfolgreich abgeschlossen.", "DLL Registrierung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Restores the list selection and report access that btnRegister_Click turned off.
                this.cbListDlls.SelectionMode = SelectionMode.One;
                this.btnShowReport.Enabled = true;
                this.showInfo.Enabled = true;
            }

            //check alles
            private void btnSelectAll_Click(object sender, EventArgs e)
                {
                // Ignored while the worker runs, so the check states that the worker reads do not
                // change mid-run.
                if (!bgW.IsBusy)
                    {
                    // check all dlls
                    if (pictureBox1.Image != null) pictureBox1.Image = null; // picture ausblenden
                    lblVorgang.Text = "";
                    btnShowReport.Enabled = false;

                    // Also called with null arguments at the end of each folder load, so every
                    // listed assembly starts checked.
                    for (int i = 0; i < cbListDlls.Items.Count; i++)
                        {
                        cbListDlls.SetItemChecked(i, true);
                        }
                    }


                }

            //uncheck alles
            private void btnDeSelectAll_Click(object sender, EventArgs e)
                {
                if (!bgW.IsBusy)
                    {
                    if (pictureBox1.Image != null) pictureBox1.Image = null; // picture ausblenden
                    lblVorgang.Text = "";
                    btnShowReport.Enabled = false;

                    // uncheck all dlls
                    for (int i = 0; i < cbListDlls.Items.Count; i++)
                        {
                        cbListDlls.SetItemChecked(i, false);
                        }
                    }
                }

            // FolderdialogBox BrowserDialog
            private void btnFolderBrowserDialog_Click(object sender, EventArgs e)
                {
                if (!bgW.IsBusy)
                    {
                    // select Directory
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    folderBrowserDialog.Description = "Bitte wählen Sie den Pfad aus, in der die DLLs liegen.";
                    folderBrowserDialog.ShowNewFolderButton = false;

                    // dialog result ok ?
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                        {
                        // clear Listbox
                        cbListDlls.Items.Clear();

                        // setze user Text in Textbox 
                        txtPfadAktuell.Text = folderBrowserDialog.SelectedPath;   // gewählter pfad	
                        // loadRegAsmAndShowDLLs reads the folder from this text box, so the box
                        // must be set first.
                        Log.WriteValue("Pfad aktuell: " + txtPfadAktuell.Text);

                        // load Regasm.exe aus .net framework	
                        try
                            {
                            Log.Write("Try loadRegAsmAndShowDLLs()");
                            // The list was cleared above, so the reload fills it only with the new
                            // folder's assemblies.
                            loadRegAsmAndShowDLLs();
                            Log.Write("Try loadRegAsmAndShowDLLs() erfolgreich");
                            }

                        catch (Exception ex)
                            {
                            Log.Write("Fehler bei loadRegAsmAndShowDLLs");
                            Log.Write(ex.Message);
                            Log.Write(ex.StackTrace);
                            Log.Write(ex.Source);

                            MessageBox.Show(ex.Message);

                            }


                        }

                    }


                }



            // durchsucht nach DLLs
            // speichert die dlls im array
            // prüft die Pfade
            // prüft die Dllsnamen
            // lädt den frameworkpfad
            // führt File operationen aus
            // prüft listBoxcount um Meldungen zu erzeugen
            // prüft die MIBELIX Dll



            private void loadRegAsmAndShowDLLs()
                {
                // Each folder load resets the mode to Multi.
                mode = Mode.Multi;

                // network or local folder
                // Try to expect Network Version DLLs
                try
                    {
                    // DriveInfo accepts only a drive-letter root. For a UNC path, Path.GetPathRoot
                    // returns the server and share, which DriveInfo rejects with an
                    // ArgumentException handled below.
                    DriveInfo dInfo = new DriveInfo(Path.GetPathRoot(txtPfadAktuell.Text));

                    // set var to Network version
                    if (dInfo.DriveType == DriveType.Network)
                        {
                        version = Version.Netzwerk;
                        Log.Write("Version: Netzwerk");
                        }

                    // Drive types other than Network and Fixed, such as removable drives, leave
                    // version at its previous value, which is Netzwerk on the first load.
                    if (dInfo.DriveType == DriveType.Fixed)
                        {
                        version = Version.Einplatz;
                        Log.Write("Version: Einplatz");
                        }
                    }
                catch (Exception ex)
                    {
                    Log.Write("Fehler LoadRegAsmAndShowDLLs()");
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);
                    // Only this exact German message text maps the failure to Netzwerk; with a
                    // different message language the version stays as it was.
                    if (ex.Message == "Das Objekt muss ein Stammverzeichnis (C:\\) oder ein Laufwerksbuchstabe (C) sein.")
                        {
                        version = Version.Netzwerk;
                        }
                    }

                // aktueller Pfad
                string pfadaktuell = txtPfadAktuell.Text;

                // aus der registerConfig.xml filename gefiltert
                string[] dlls = dllsToSearch();

                List<string> befehlList = new List<string>();
                List<string> filePathList = new List<string>();

                // Sammele alle DLLs die aus der XML geladen wurden im aktuellen Verzeichnis
                // speichert die DLLs und die Registerbefehle
                for (int i = 0; i < dlls.Length; i++)
                    {
                    // aktueller Pfad
                    if (File.Exists(pfadaktuell + "\\" + dlls[i].ToLower()))
                        {
                        // The existence test uses the lower-cased name, while loading and listing
                        // use the name as written in the XML.
                        try
                            {
                            Log.WriteValue("Lade DLL: " + dlls[i]);
                            // LoadFrom serves as a test that the file is a loadable managed
                            // assembly; a loaded assembly stays in the process until it exits.
                            Assembly.LoadFrom(pfadaktuell + "\\" + dlls[i]);		// hier gehen wir davon aus es nur NETDLLs sind

                            filePathList.Add(pfadaktuell + "\\" + dlls[i]);
                            // befehle was filled by the dllsToSearch call above, so index i
                            // matches dlls[i].
                            befehlList.Add(befehle[i]);
                            Log.WriteValue("Lade DLL: " + dlls[i] + " erfolgreich.");
                            }
                        catch (Exception ex)
                            {
                            Log.WriteValue("Fehler beim Laden der DLL: " + dlls[i]);
                            Log.Write(ex.Message);
                            Log.Write(ex.Source);
                            Log.Write(ex.StackTrace);

                            // Only failures whose exception source is mscorlib are collected into
                            // the two lists; any other failure just leaves the file out.
                            if (ex.Source == "mscorlib")
                                {
                                dllsAndererLaufzeit.Add(pfadaktuell + "\\" + dlls[i]);
                                dllsBefehlAndererLaufzeit.Add(befehle[i]);
                                }
                            }
                        }
                    }

                // The log records how many assemblies were found and loaded.
                if (filePathList != null)
                    {
                    Log.WriteValue("filePaths1 Count: " + filePathList.Count);
                    }

                // Fülle Static Array
                filePaths = new string[filePathList.Count];
                befehleRegister = new string[filePathList.Count];
                for (int j = 0; j < filePathList.Count; j++)
                    {
                    filePaths[j] = filePathList[j];
                    befehleRegister[j] = befehlList[j];
                    }

                // remove Arrays
                // Suchergebnis wird nicht wieder benutzt
                filePathList.Clear();
                befehlList.Clear();



                // setze checkbox array auf länge der array
                isValidNetAssembly = new bool[filePaths.Length];

                // DLL-Pfad Setzen
                // pfad in Textbox setzen
                txtPfadAktuell.Text = pfadaktuell;
                // Moves the caret to the end so a long path shows its last part.
                txtPfadAktuell.SelectionStart = txtPfadAktuell.Text.Length;
                txtPfadAktuell.ScrollToCaret();

                // Checked liste wird ausgefüllt
                Regex re1 = new Regex("mibelix.", RegexOptions.IgnoreCase);
                // In re1 the dot is a regex wildcard that matches any character; both patterns
                // ignore case and match anywhere in the full path.
                Regex re2 = new Regex("bancocontrollibrary", RegexOptions.IgnoreCase);

                // nur Mibelix- und Syleno-DLLs anzeigen

                for (int lh = 0; lh < filePaths.Length; lh++)
                    {
                    try
                        {
                        // An entry is listed when its path matches re1 and contains one of the XML
                        // names, or when it matches re2 alone; listed entries are added in
                        // filePaths order, which dllChecked depends on.
                        Match m = re1.Match(filePaths[lh]);
                        Match m2 = re2.Match(filePaths[lh]);
                        // dll soll angezeigt sein
                        if ((m.Success && IsMibelixDll(filePaths[lh].ToLower()))||  (m2.Success)
                            )
                            {
                            // dll audwählen und anzeiege
                            cbListDlls.Items.Add(Path.GetFileName(filePaths[lh]));
                            isValidNetAssembly[lh] = true;
                            }
                        // dll wird nicht angezeigt
                        else
                            {
                            isValidNetAssembly[lh] = false;
                            }
                        }
                    catch
                        {
                        // Any exception during matching, including one from reading the XML in
                        // IsMibelixDll, leaves the entry unlisted.
                        isValidNetAssembly[lh] = false;
                        }
                    }

                // alle DLLs checken
                btnSelectAll_Click(null, null);

                // set regAsm File
                dirRegAsm = RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
                // GetRuntimeDirectory returns the running CLR's directory with a trailing
                // separator, and GetTempPath also ends with one, so plain concatenation builds
                // valid paths.
                fileDest = Path.GetTempPath() + "regasm.exe";

                Log.WriteValue("dirRegAsm: " , dirRegAsm);
                Log.WriteValue("fileDest: ", fileDest);

                // Only a network folder gets CasPol paths; on other folders dirCasPol and
                // fileDestCasPol keep their previous values.
                if (version == Version.Netzwerk)
                    {
                    // set caspol File
                    dirCasPol = RuntimeEnvironment.GetRuntimeDirectory() + "CasPol.exe";
                    fileDestCasPol = Path.GetTempPath() + "CasPol.exe";	// lege in user temp ordner

                    Log.WriteValue("dirCasPol: ", dirCasPol);
                    Log.WriteValue("fileDestCasPol: ", fileDestCasPol);
                    }

                // lege dateien in user temp ordner
                try
                    {
                    // lösche regasm im userTemp wenn vorhanden
                    if (File.Exists(fileDest))
                        {
                        // File.Copy without the overwrite flag throws when the target exists, so
                        // any old copy is deleted first.
                        File.Delete(fileDest);
                        }

                    // caspol nur bei netzwerkversion
                    if (version == Version.Netzwerk)
                        {
                        // delete file im user temp ordner
                        if (File.Exists(fileDestCasPol))
                            {
                            File.Delete(fileDestCasPol);
                            }

                        // copy to user temp
                        File.Copy(dirCasPol, fileDestCasPol);
                        }

                    // copy to UserTemp
                    File.Copy(dirRegAsm, fileDest);
                    }
                catch (Exception ex)
                    {
                    // A failed copy is shown as a stack trace, but the load still continues to the
                    // caption and program scan.
                    Log.Write(ex.Message);
                    Log.Write(ex.StackTrace);
                    MessageBox.Show(ex.StackTrace);
                    }

                // display number of found dlls

                // ist keine dll in der liste
                if (cbListDlls.Items.Count == 0)
                    {
                    // The caption tells the user whether the filter left any assembly in the list.
                    groupBox1.Text = "Keine DLLs gefunden";
                    }

                else
                    {
                    groupBox1.Text = "Gefundene DLLs";
                    }

                // Wenn keine dll gefunden wurde
                if (groupBox1.Text == "Keine DLLs gefunden")
                    {
                    // setze Position des Info Bild
                    showInfo.Location = new Point(145, -3);
                    }

                // The info icon position is chosen by comparing the caption text set just above,
                // which gives one of two x positions.
                if (groupBox1.Text == "Gefundene DLLs")
                    {
                    // setze Position des Info Bild
                    showInfo.Location = new Point(113, -3);
                    }


                // scannen der Dlls auf name Mibelix.Bas setzen des Programms

                Regex re1Bas = new Regex("Mibelix.Bas");
                // The first pattern is case-sensitive and the second ignores case; in both the dot
                // matches any character.
                Regex re1Syleno = new Regex("Mibelix.Syleno",RegexOptions.IgnoreCase);


                bool anzeigenBas = false;
                bool anzeigenSyleno = false;
                for (int lh = 0; lh < filePaths.Length; lh++)
                    {
                
                    // For each kind only the first matching path assigns programm, and OPTIFI is
                    // set only while neither kind has been seen. Example: a Syleno path at index 0
                    // and a Bas path at index 2 end with BAS; swapped, they end with SYLENO. With
                    // no paths at all, programm keeps its earlier value.
                    Match m = re1Bas.Match(filePaths[lh]);
                    Match m2 = re1Syleno.Match(filePaths[lh]);
                    // wenn Syleno DLL
                    if (m2.Success && !(anzeigenSyleno))
                        {
                        programm = MIBELIXProgramm.SYLENO;
                        anzeigenSyleno = true;
                        }

                    // wenn BAS DLL DAN
                    if (m.Success && !(anzeigenBas))
                        {
                        programm = MIBELIXProgramm.BAS;
                        anzeigenBas = true;
                        }

                    // dritter fall: weder Syleno noch BAS, dann OPTIFI
                    if (!(anzeigenBas ||anzeigenSyleno ))
                        {
                        programm = MIBELIXProgramm.OPTIFI;
                        }
                    }


                Console.WriteLine(programm);

                }
            
            // prüft ob der Name eine DLL aus der registerConfig.xml enthält
            private bool IsMibelixDll(string name)
                {
                bool success = false;

                // Reads the XML again on each call, once per filePaths entry during a load, and
                // also reassigns befehle with the same content.
                string[] dllsToSearchs = dllsToSearch();

                for (int i = 0; i < dllsToSearchs.Length; i++)
                    {
                    // The caller passes the path in lower case, so the XML names are lowered too
                    // and matched as substrings of the full path.
                    if (name.Contains(dllsToSearchs[i].ToLower()))
                        {
                        success = true;
                        }
                    }

                return success;
                }

            // ist die DLL filePaths[k] angezeigt und angehakt? (die Liste zeigt nur die gültigen DLLs, in gleicher Reihenfolge)
            private bool dllChecked(int k)
                {
                // Maps filePaths index k to its row in cbListDlls by counting the listed entries
                // before it. Example: with isValidNetAssembly true, false, true and k = 2, one
                // listed entry comes before it, so row 1 is checked.
                if (!isValidNetAssembly[k]) return false;
                int eintrag = 0;
                for (int j = 0; j < k; j++)
                    {
                    if (isValidNetAssembly[j]) eintrag++;
                    }
                return cbListDlls.GetItemCheckState(eintrag) == CheckState.Checked;
                }

            // beende Programm
            // btnClosed
            private void btnExitProgramm_Click(object sender, EventArgs e)
                {
                // While the worker runs, the click does nothing.
                if (bgW.IsBusy)
                    {

                    }

                else
                    {
                    Application.Exit();
                    }
                }

            // back to Ausgangszustand
            private void cbListDlls_SelectedIndexChanged(object sender, EventArgs e)
                {
                // Any change of list selection clears the last run's result display, unless a run
                // is in progress.
                if (!bgW.IsBusy)
                    {
                    if (pictureBox1.Image != null) pictureBox1.Image = null; // picture ausblenden
                    lblVorgang.Text = "";
                    btnShowReport.Enabled = false;
                    }
                }

            // öffne dlg Rotine als befehls ausgabe
            private void btnShowReport_Click(object sender, EventArgs e)
                {
                // Shows the report of the last run; the button is enabled only after a run has
                // completed.
                dlgCmdAusgaben dlgCmdAusgaben = new dlgCmdAusgaben();
                dlgCmdAusgaben.StartPosition = FormStartPosition.CenterParent;
                dlgCmdAusgaben.ShowDialog();
                }

            // öffnet dialog zu den infos der Assemblys
            private void showInfo_MouseClick(object sender, MouseEventArgs e)
                {
                frmShowAssemblyInfos frmAssemblyInfos = new frmShowAssemblyInfos();
                frmAssemblyInfos.StartPosition = FormStartPosition.CenterParent;
                frmAssemblyInfos.ShowDialog();
                }


            // aktualisiert registry Key bei MIBELIX dlls
            private void updateRegistryKey()
                {
                // branche: OPTIFI, Dateiversionen der registrierten DLLs eintragen
                if (programm == MIBELIXProgramm.OPTIFI)
                    {
                    RegistryKey rk = null;

                    // test if key exists
                    // see if Subkey exists
                    // if key not exists, then create	
                    try
                        {
                        // Opens the subkey as writable. OpenSubKey returns null when the key is
                        // missing, so the GetSubKeyNames call then throws and the catch creates
                        // the key.
                        rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-OPTIFI", true);
                        rk.GetSubKeyNames();
                        }

                    // key not exists, then create
                    catch
                        {
                        // The catch takes any exception, so other failures of the open also lead
                        // to CreateSubKey.
                        rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-OPTIFI", RegistryKeyPermissionCheck.Default);
                        }

                    // Key setzen
                    for (int i = 0; i < filePaths.Length; i++)
                        {
                        // If selected Dll is not a valid netAssembly, then not register
                        if (dllChecked(i))
                            {
                            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filePaths[i]);

                            rk.SetValue(Path.GetFileName(filePaths[i]),
                                        fvi.FileVersion,
                                        RegistryValueKind.String);
                            }

                        }
                    }

                // branche: BAS, Dateiversionen der registrierten DLLs eintragen
                #region BAS
                if (programm == MIBELIXProgramm.BAS)
                    {
                    RegistryKey rk = null;

                    // see if Subkey exists
                    // if key not exists, then create	
                    try
                        {
                        rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-BAS", true);
                        rk.GetSubKeyNames();
                        }

                    // key not exists, then create
                    catch
                        {
                        rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-BAS", RegistryKeyPermissionCheck.Default);
                        }

                    // Key setzen
                    for (int i = 0; i < isValidNetAssembly.Length; i++)
                        {
                        // If selected Dll is not a valid netAssembly, then not register
                        if (dllChecked(i))
                            {
                            // Same as above; isValidNetAssembly has the same length as filePaths,
                            // so this loop covers the same entries.
                            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filePaths[i]);

                            rk.SetValue(Path.GetFileName(filePaths[i]),
                                        fvi.FileVersion,
                                        RegistryValueKind.String);
                            }

                        }
                    }
                #endregion

                // branche: Syleno, kein Registry-Eintrag
                if (programm == MIBELIXProgramm.SYLENO)
                {
                }
            }            

            // mouseover info bild
            private void showInfo_MouseHover(object sender, EventArgs e)
                {
                Cursor = Cursors.Hand;
                }

            // mouseleave info bild
            private void showInfo_MouseLeave(object sender, EventArgs e)
                {
                Cursor = Cursors.Default;
                }

            // bislang ohne Funktion
            private void frmMain_KeyDown(object sender, KeyEventArgs e)
                {

                }

            // Shift+E: Ausgabe auf der Konsole
            private void txtPfadAktuell_KeyDown(object sender, KeyEventArgs e)
                {
                // Shift+E in the path box only writes a marker line to the console.
                if (e.KeyCode == Keys.E && e.Modifiers == Keys.Shift)
                    {

                    System.Console.WriteLine("ShowSettings");

                    }
                }

            #region Windows Form Designer Zeugs
            /// <summary>
            /// Ressourcen freigeben
            /// </summary>
            protected override void Dispose(bool disposing)
                {
                if (disposing && (components != null))
                    {
                    components.Dispose();
                    }
                base.Dispose(disposing);
                }

            /// <summary>
            /// Creates the controls and wires every event handler used above. cbListDlls has
            /// CheckOnClick, so one click toggles an item; bgW allows cancellation; and
            /// btnShowReport starts disabled until a run completes.
            /// </summary>
            private void InitializeComponent()
                {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
                this.cbListDlls = new System.Windows.Forms.CheckedListBox();
                this.label2 = new System.Windows.Forms.Label();
                this.btnRegister = new System.Windows.Forms.Button();
                this.txtPfadAktuell = new System.Windows.Forms.TextBox();
                this.lblVorgang = new System.Windows.Forms.Label();
                this.bgW = new System.ComponentModel.BackgroundWorker();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.showInfo = new System.Windows.Forms.PictureBox();
                this.btnSelectAll = new System.Windows.Forms.Button();
                this.btnDeSelectAll = new System.Windows.Forms.Button();
                this.btnOpenFolderBrowserDialog = new System.Windows.Forms.Button();
                this.btnExitProgramm = new System.Windows.Forms.Button();
                this.btnShowReport = new System.Windows.Forms.Button();
                this.pictureBox1 = new System.Windows.Forms.PictureBox();
                this.groupBox1.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.showInfo)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
                this.SuspendLayout();
                // 
                // cbListDlls
                // 
                this.cbListDlls.BackColor = System.Drawing.Color.WhiteSmoke;
                this.cbListDlls.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.cbListDlls.CheckOnClick = true;
                this.cbListDlls.Dock = System.Windows.Forms.DockStyle.Fill;
                this.cbListDlls.FormattingEnabled = true;
                this.cbListDlls.Location = new System.Drawing.Point(3, 18);
                this.cbListDlls.Margin = new System.Windows.Forms.Padding(4, 15, 4, 3);
                this.cbListDlls.Name = "cbListDlls";
                this.cbListDlls.Size = new System.Drawing.Size(317, 208);
                this.cbListDlls.TabIndex = 4;
                this.cbListDlls.SelectedIndexChanged += new System.EventHandler(this.cbListDlls_SelectedIndexChanged);
                // 
                // label2
                // 
                this.label2.AutoSize = true;
                this.label2.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.label2.Location = new System.Drawing.Point(13, 18);
                this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
                this.label2.Name = "label2";
                this.label2.Size = new System.Drawing.Size(88, 14);
                this.label2.TabIndex = 3;
                this.label2.Text = "Verzeichnis:";
                // 
                // btnRegister
                // 
                this.btnRegister.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.btnRegister.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnRegister.Location = new System.Drawing.Point(12, 409);
                this.btnRegister.Name = "btnRegister";
                this.btnRegister.Size = new System.Drawing.Size(323, 33);
                this.btnRegister.TabIndex = 5;
                this.btnRegister.Text = "DLLs registrieren";
                this.btnRegister.UseVisualStyleBackColor = true;
                this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
                // 
                // txtPfadAktuell
                // 
                this.txtPfadAktuell.Location = new System.Drawing.Point(12, 35);
                this.txtPfadAktuell.Name = "txtPfadAktuell";
                this.txtPfadAktuell.ReadOnly = true;
                this.txtPfadAktuell.RightToLeft = System.Windows.Forms.RightToLeft.No;
                this.txtPfadAktuell.Size = new System.Drawing.Size(278, 22);
                this.txtPfadAktuell.TabIndex = 0;
                this.txtPfadAktuell.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPfadAktuell_KeyDown);
                // 
                // lblVorgang
                // 
                this.lblVorgang.AutoSize = true;
                this.lblVorgang.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.lblVorgang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.lblVorgang.Location = new System.Drawing.Point(44, 372);
                this.lblVorgang.Name = "lblVorgang";
                this.lblVorgang.Size = new System.Drawing.Size(124, 14);
                this.lblVorgang.TabIndex = 7;
                this.lblVorgang.Text = "textcvxcsdvsdvsd";
                this.lblVorgang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // bgW
                // 
                this.bgW.WorkerSupportsCancellation = true;
                this.bgW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgW_DoWork);
                this.bgW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgW_RunWorkerCompleted);
                // 
                // groupBox1
                // 
                this.groupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
                this.groupBox1.Controls.Add(this.cbListDlls);
                this.groupBox1.Controls.Add(this.showInfo);
                this.groupBox1.Location = new System.Drawing.Point(12, 133);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.Size = new System.Drawing.Size(323, 229);
                this.groupBox1.TabIndex = 8;
                this.groupBox1.TabStop = false;
                this.groupBox1.Text = "Gefundene DLLs";
                // 
                // showInfo
                // 
                this.showInfo.Image = global::ValraFen.Properties.Resources.info2;
                this.showInfo.Location = new System.Drawing.Point(122, -3);
                this.showInfo.Name = "showInfo";
                this.showInfo.Size = new System.Drawing.Size(25, 23);
                this.showInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.showInfo.TabIndex = 5;
                this.showInfo.TabStop = false;
                this.showInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.showInfo_MouseClick);
                this.showInfo.MouseLeave += new System.EventHandler(this.showInfo_MouseLeave);
                this.showInfo.MouseHover += new System.EventHandler(this.showInfo_MouseHover);
                // 
                // btnSelectAll
                // 
                this.btnSelectAll.Location = new System.Drawing.Point(12, 85);
                this.btnSelectAll.Name = "btnSelectAll";
                this.btnSelectAll.Size = new System.Drawing.Size(116, 25);
                this.btnSelectAll.TabIndex = 2;
                this.btnSelectAll.Text = "Alle auswählen";
                this.btnSelectAll.UseVisualStyleBackColor = true;
                this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
                // 
                // btnDeSelectAll
                // 
                this.btnDeSelectAll.Location = new System.Drawing.Point(134, 85);
                this.btnDeSelectAll.Name = "btnDeSelectAll";
                this.btnDeSelectAll.Size = new System.Drawing.Size(116, 25);
                this.btnDeSelectAll.TabIndex = 3;
                this.btnDeSelectAll.Text = "Alle abwählen";
                this.btnDeSelectAll.UseVisualStyleBackColor = true;
                this.btnDeSelectAll.Click += new System.EventHandler(this.btnDeSelectAll_Click);
                // 
                // btnOpenFolderBrowserDialog
                // 
                this.btnOpenFolderBrowserDialog.Location = new System.Drawing.Point(296, 34);
                this.btnOpenFolderBrowserDialog.Name = "btnOpenFolderBrowserDialog";
                this.btnOpenFolderBrowserDialog.Size = new System.Drawing.Size(39, 23);
                this.btnOpenFolderBrowserDialog.TabIndex = 1;
                this.btnOpenFolderBrowserDialog.Text = "...";
                this.btnOpenFolderBrowserDialog.UseVisualStyleBackColor = true;
                this.btnOpenFolderBrowserDialog.Click += new System.EventHandler(this.btnFolderBrowserDialog_Click);
                // 
                // btnExitProgramm
                // 
                this.btnExitProgramm.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.btnExitProgramm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnExitProgramm.Location = new System.Drawing.Point(12, 487);
                this.btnExitProgramm.Name = "btnExitProgramm";
                this.btnExitProgramm.Size = new System.Drawing.Size(323, 33);
                this.btnExitProgramm.TabIndex = 7;
                this.btnExitProgramm.Text = "Programm beenden";
                this.btnExitProgramm.UseVisualStyleBackColor = true;
                this.btnExitProgramm.Click += new System.EventHandler(this.btnExitProgramm_Click);
                // 
                // btnShowReport
                // 
                this.btnShowReport.Enabled = false;
                this.btnShowReport.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.btnShowReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnShowReport.Location = new System.Drawing.Point(12, 448);
                this.btnShowReport.Name = "btnShowReport";
                this.btnShowReport.Size = new System.Drawing.Size(323, 33);
                this.btnShowReport.TabIndex = 6;
                this.btnShowReport.Text = "Bericht anzeigen";
                this.btnShowReport.UseVisualStyleBackColor = true;
                this.btnShowReport.Click += new System.EventHandler(this.btnShowReport_Click);
                // 
                // pictureBox1
                // 
                this.pictureBox1.Location = new System.Drawing.Point(12, 368);
                this.pictureBox1.Name = "pictureBox1";
                this.pictureBox1.Size = new System.Drawing.Size(26, 22);
                this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                this.pictureBox1.TabIndex = 9;
                this.pictureBox1.TabStop = false;
                // 
                // frmMain
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.BackColor = System.Drawing.Color.WhiteSmoke;
                this.ClientSize = new System.Drawing.Size(347, 532);
                this.Controls.Add(this.btnShowReport);
                this.Controls.Add(this.btnExitProgramm);
                this.Controls.Add(this.btnOpenFolderBrowserDialog);
                this.Controls.Add(this.btnDeSelectAll);
                this.Controls.Add(this.btnSelectAll);
                this.Controls.Add(this.pictureBox1);
                this.Controls.Add(this.groupBox1);
                this.Controls.Add(this.lblVorgang);
                this.Controls.Add(this.txtPfadAktuell);
                this.Controls.Add(this.btnRegister);
                this.Controls.Add(this.label2);
                this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
                this.MaximizeBox = false;
                this.Name = "frmMain";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "ValraFen";
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
                this.Load += new System.EventHandler(this.frmMain_Load);
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
                this.groupBox1.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.showInfo)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();

                }

            #endregion

            }
        }
