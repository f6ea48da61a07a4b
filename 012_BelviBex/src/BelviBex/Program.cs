/*
 * Starts the program in a command mode chosen by the first command-line argument, and each mode
 * creates a fresh ValteLio.QuavaVel and calls one of its methods. Global exception handlers are
 * installed before any mode runs, so failures on the UI thread and elsewhere are shown in a
 * message box. Most modes enter a message loop with no main form when their call returns true,
 * while changepin reports through the exit code instead. With no argument, or with one that
 * matches no mode, Main returns at once.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BelviBex
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Mono: after a modal dialog Application.MessageLoop is false, so the EBICS transport's wait loop no
            // longer pumps messages, while HttpWebRequest completes through the UI thread's synchronization
            // context: without that context the request completes on the thread pool.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Together with the CatchException mode set below, exceptions thrown on the UI thread
            // during the message loop go to DoThreadException instead of ending the process.
            Application.ThreadException += new ThreadExceptionEventHandler(DoThreadException);
            try
            {
                // SetUnhandledExceptionMode throws once a window has been created in the
                // application, so a failure is swallowed and startup goes on with the default
                // mode.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch
            {
            }
            // Catches what the UI-thread handler does not see, such as exceptions on other threads
            // or thrown in Main itself, for example a non-numeric bank ID reaching int.Parse.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DoUnhandledException);

            int BankID;

            // Only args[0] is read, and the prefixed forms carry a bank ID after the colon, e.g.
            // "sync:12" gives BankID 12.
            if (args.Length > 0)
                if (args[0] == "einr")
                {
                    pEinr();
                }
                else if (args[0] == "send")
                {
                    // Application.Run() without a form keeps the process alive on a message loop
                    // until something ends it, so work started by Send can finish; on false the
                    // process simply ends.
                    if (pSend(ValteLio.mibelixAuftrStatus.aufStatusNeu))
                        Application.Run();
                }
                else if (args[0] == "sendneu")
                {
                    if (pSend(ValteLio.mibelixAuftrStatus.aufStatusNeuePainDatei))
                        Application.Run();
                }
                else if (args[0] == "sendax")
                {
                    if (pSend(ValteLio.mibelixAuftrStatus.aufStatusEigenAx02Unmerged))
                        Application.Run();
                }
                else if (args[0].StartsWith("sync:", StringComparison.Ordinal))
                {
                    // Substring(5) skips the five characters of "sync:", and each prefix below
                    // skips its own length (8, 9, 10, 10).
                    BankID = int.Parse(args[0].Substring(5));
                    if (pSync(BankID))
                        Application.Run();
                }
                else if (args[0].StartsWith("keysync:", StringComparison.Ordinal))
                {
                    BankID = int.Parse(args[0].Substring(8));
                    if (pBankKeysAndSync(BankID))
                        Application.Run();
                }
                else if (args[0].StartsWith("bankkeys:", StringComparison.Ordinal))
                {
                    BankID = int.Parse(args[0].Substring(9));
                    if (pBankKeys(BankID))
                        Application.Run();
                }
                else if (args[0].StartsWith("changepin:", StringComparison.Ordinal))
                {
                    BankID = int.Parse(args[0].Substring(10));
                    // Unlike the other modes, the result goes to the process exit code, 0 on
                    // success and 1 on failure, and no message loop is started.
                    if (pChangePIN(BankID))
                        Environment.ExitCode = 0;
                    else
                        Environment.ExitCode = 1;
                }
                else if (args[0].StartsWith("protokoll:", StringComparison.Ordinal))
                {
                    BankID = int.Parse(args[0].Substring(10));
                    if (pProtokoll(BankID))
                        Application.Run();
                }
        }
        /// <summary>
        /// Each helper creates its own QuavaVel, so no object is shared between modes; the result
        /// of Einr is not checked.
        /// </summary>
        private static void pEinr()
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            quavaVel.Einr();
        }

        private static bool pSend(ValteLio.mibelixAuftrStatus Status)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.Send(Status);
        }

        private static bool pSync(int BankID)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.Sync(BankID);
        }

        private static bool pBankKeys(int BankID)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.SyncBankKeys(BankID, true);
        }

        private static bool pBankKeysAndSync(int BankID)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.BankKeysAndSync(BankID);
        }

        private static bool pChangePIN(int BankID)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.ChangePIN(BankID);
        }

        private static bool pProtokoll(int BankID)
        {
            ValteLio.QuavaVel quavaVel = new ValteLio.QuavaVel();
            return quavaVel.Protokoll(BankID, true);
        }

        private static void DoThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show("Fehler:\n" + e.Exception, "QuavaVel");
        }
        private static void DoUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and can be something other than an Exception,
            // which is then not shown.
            if (e.ExceptionObject is Exception)
            {
                MessageBox.Show("Fehler:\n" + e.ExceptionObject, "QuavaVel");
            }
        }
    }
}
