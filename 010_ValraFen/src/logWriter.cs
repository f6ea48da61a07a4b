using System;
using System.IO;

namespace ValraFen {
    /// <summary>
    /// Hier wird der logWriter-Singleton implementiert.
    /// darüber kann der Path der .log Datei bestimmt werden.
    /// </summary>
    public class logWriter {
        private static logWriter singleton;
        /// <summary>
        /// der Pfad zur log Datei.
        /// </summary>
        public static string Path = "";

        /// <summary>
        ///	Singleton.
        /// </summary>
        public static logWriter Instance {
            get { return singleton ?? (singleton = new logWriter()); }
        }

        /// <summary>
        /// schreibt eine Exception-Message in das log.
        /// </summary>
        public void doLogError(Exception ex) {
            writeLog("++++++++++++++++++++++++++++");
            writeLog(ex.Message);
            writeLog(ex.StackTrace);
        }

        private void writeLog(string erg) {
            using (StreamWriter outfile = new StreamWriter(Path, true)) {
                outfile.WriteLine(erg);
                outfile.Flush();
                outfile.Close();
            }
        }

        ///<summary>
        /// schreibt eine Nachricht in das log.
        /// <para>message = die auszugebende Nachricht</para>
        ///</summary>
        public void writeMessage(string message) {
            using (StreamWriter outfile = new StreamWriter(Path, true)) {
                outfile.WriteLine(message);
                outfile.Flush();
                outfile.Close();
            }
        }

        public logWriter() { }
    }
}
