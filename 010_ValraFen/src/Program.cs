using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ValraFen {
    /// <summary>
    /// Summary description for Program.
    /// </summary>
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Abfrage ob das Programm bereits ausgeführt wird
            Process CurProc = Process.GetCurrentProcess();
            Process[] allProc = Process.GetProcessesByName(CurProc.ProcessName);
            if (allProc.Length > 1) {
                if ((MessageBox.Show(
                "Das Programm ist bereits gestartet.",
                "ValraFen",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand) == DialogResult.OK)) {
                    Application.Exit();
                }
            } else {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
        }
    }
}
