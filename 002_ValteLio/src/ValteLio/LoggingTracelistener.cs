/*
 * Collects trace output in memory as timestamped text returned by GetTrace, and WriteLine also
 * appends each line to a file when a log file path is set. Errors inside WriteLine are swallowed,
 * so a failing write does not throw into the caller.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ValteLio {
    public class LoggingTraceListener :TraceListener {
        public LoggingTraceListener() {
        }
        private string mLog = "";

        public string GetTrace() {
            return mLog;
        }
        private string mLogFile = "";

        #region Implementierung des TraceListener
        public override void Fail(string message) {
            mLog += DateTime.Now.ToString() + ": " + message;
        }

        // Muss überschrieben werden
        public override void Write(string message) {
            // Write adds no line break, so consecutive Write calls run together on one line of the
            // trace.
            mLog += DateTime.Now.ToString() + ": " + message;
        }

        // Muss überschrieben werden.
        public override void WriteLine(string message) {
            try {
                mLog += DateTime.Now.ToString() + ": " + message + "\r\n";
                if (!String.IsNullOrEmpty(mLogFile)) {
                    using (StreamWriter sw = new StreamWriter(mLogFile, true)) {
                        sw.WriteLine(DateTime.Now.ToString() + ": " + message);
                    }
                }
            }
            catch (Exception) {
            }
      } // WriteLine
        #endregion Implementierung des TraceListener

    } // class LoggingTraceListener
}
