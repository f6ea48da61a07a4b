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
            Application.ThreadException += new ThreadExceptionEventHandler(DoThreadException);
            try
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch
            {
            }
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DoUnhandledException);

            int i;

            if (args.Length > 0)
                if (args[0] == "einr")
                {
                    pEinr();
                }
                else if (args[0] == "send")
                {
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
                    i = int.Parse(args[0].Substring(5));
                    if (pSync(i))
                        Application.Run();
                }
                else if (args[0].StartsWith("keysync:", StringComparison.Ordinal))
                {
                    i = int.Parse(args[0].Substring(8));
                    if (pBankKeysAndSync(i))
                        Application.Run();
                }
                else if (args[0].StartsWith("bankkeys:", StringComparison.Ordinal))
                {
                    i = int.Parse(args[0].Substring(9));
                    if (pBankKeys(i))
                        Application.Run();
                }
                else if (args[0].StartsWith("changepin:", StringComparison.Ordinal))
                {
                    i = int.Parse(args[0].Substring(10));
                    if (pChangePIN(i))
                        Environment.ExitCode = 0;
                    else
                        Environment.ExitCode = 1;
                }
                else if (args[0].StartsWith("protokoll:", StringComparison.Ordinal))
                {
                    i = int.Parse(args[0].Substring(10));
                    if (pProtokoll(i))
                        Application.Run();
                }
        }
        private static void pEinr()
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            z.Einr();
        }

        private static bool pSend(ValteLio.mibelixAuftrStatus Status)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.Send(Status);
        }

        private static bool pSync(int BankID)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.Sync(BankID);
        }

        private static bool pBankKeys(int BankID)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.SyncBankKeys(BankID, true);
        }

        private static bool pBankKeysAndSync(int BankID)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.BankKeysAndSync(BankID);
        }

        private static bool pChangePIN(int BankID)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.ChangePIN(BankID);
        }

        private static bool pProtokoll(int BankID)
        {
            ValteLio.QuavaVel z = new ValteLio.QuavaVel();
            return z.Protokoll(BankID, true);
        }

        private static void DoThreadException(object sender, ThreadExceptionEventArgs t)
        {
            MessageBox.Show("Fehler:\n" + t.Exception, "QuavaVel");
        }
        private static void DoUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception)
            {
                MessageBox.Show("Fehler:\n" + (Exception)e.ExceptionObject, "QuavaVel");
            }
        }
    }
}
