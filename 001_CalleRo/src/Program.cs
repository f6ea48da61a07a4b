/*
 * Chooses the startup window from the command line: no arguments runs Form1 with built-in demo
 * values, a first argument of photoTAN passes the next one to frmPhotoTAN, and otherwise up to
 * five arguments fill the Global fields before Form1 runs.
 */
using System;
using System.Windows.Forms;

namespace CalleRo {
  static class Program {
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static void Main() {
      string[] param = Environment.GetCommandLineArgs();

      // GetCommandLineArgs puts the program path at index 0, so length 1 means no arguments.
      if (param.Length == 1) { // demo
        Global.Version = "13";
        Global.StartCode = "91717556";
        Global.Bde1 = "7110500000";
        Global.Bde2 = "100,00";
        Global.Bde3 = "";

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new Form1());
      }
      else {
        if (param[1] == "photoTAN") {
          if (param.Length < 3)
            return;

          string data = param[2];
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          Application.Run(new frmPhotoTAN(data));
        }
        else {
          // Missing trailing arguments leave their Global fields as they were.
          if (param.Length >= 2)
            Global.Version = param[1];
          if (param.Length >= 3)
            Global.StartCode = param[2];
          if (param.Length >= 4)
            Global.Bde1 = param[3];
          if (param.Length >= 5)
            Global.Bde2 = param[4];
          if (param.Length >= 6)
            Global.Bde3 = param[5];

          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          Application.Run(new Form1());
        }
      }
    }
  }
}
