using System;

namespace ValraFen {
    /// <summary>
    /// Klasse Log stellt alle Methoden für den Konsolenfenster-Output zur Verfügung.
    /// </summary>
    public static class Log {
        /// <summary>
        /// Schreibt eine Trennlinie in das Log.
        /// </summary>
        public static void Separator() {
            logWriter.Instance.writeMessage("___________________________________");
        }
        /// <summary>
        /// Schreibt eine Meldung in das Log.
        /// </summary>
        /// <param name="message">Die auszugebende Nachricht.</param>
        public static void Write(string message) {
            logWriter.Instance.writeMessage(message);
        }
        /// <summary>
        /// Gibt eine Error-Meldung in das Log aus.
        /// </summary>
        /// <param name="message">Die Nachricht, die dort ausgegeben werden soll.</param>
        public static void Error(string message) {
            logWriter.Instance.writeMessage("_____ " + DateTime.Now.ToString() + " ERROR _______");
            logWriter.Instance.writeMessage(message);
            logWriter.Instance.writeMessage("");
        }
        /// <summary>
        /// Gibt eine Nachricht in das Log aus.
        /// </summary>
        /// <param name="message">Die auszugebende Nachricht.</param>
        public static void WriteValue(string message) {
            logWriter.Instance.writeMessage(message.PadLeft(20));
        }
        /// <summary>
        /// Gibt eine Nachricht (message) und einen Wert (Value) aus.
        /// </summary>
        /// <param name="message">Die auszugebende Nachricht</param>
        /// <param name="Value">Die auszugebende Wert.</param>
        public static void WriteValue(string message, string Value) {
            logWriter.Instance.writeMessage(message.PadRight(30) + Value);
        }
        /// <summary>
        /// Gibt eine Read-Message (also eine empfangene Meldung) aus.
        /// </summary>
        /// <param name="header">Der Header der auszugebenden Nachricht.</param>
        /// <param name="message">Die auszugebende Nachricht.</param>
        public static void WriteRead(string header, string message) {
            logWriter.Instance.writeMessage("_____ " + DateTime.Now.ToString() + " Empfangen " + header + "_______");
            logWriter.Instance.writeMessage(message);
            logWriter.Instance.writeMessage("");
            logWriter.Instance.writeMessage("");
        }
        /// <summary>
        /// Gibt eine gesendete Nachricht aus.
        /// </summary>
        /// <param name="typ">Der Typ der auszugebenden Nachricht.</param>
        /// <param name="header">Der Header der auszugebenden Nachricht.</param>
        /// <param name="message">Die auszugebende Nachricht.</param>
        public static void WriteSend(string typ, string header, string message) {
            logWriter.Instance.writeMessage("_____ " + DateTime.Now.ToString() + " " + typ + " " + header + "_______");
            logWriter.Instance.writeMessage(message);
            logWriter.Instance.writeMessage("");
            logWriter.Instance.writeMessage("");
        }
    }
}
