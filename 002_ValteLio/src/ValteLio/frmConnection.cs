/*
 * The connection window: the current action, the status, the progress lines and a progress bar
 * while QuavaVel works with the banks. Each DoX starts the matching SendAsync mode once the
 * message loop runs (on the UI thread, so PIN prompts and message boxes belong to it), closes the
 * window when the work is done and, with exitExe, ends the message loop, so that
 * Application.Run() in BelviBex returns. DoSend also works on a window that was never shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenriZo;

namespace ValteLio
{
    public class frmConnection : Form
    {
        private readonly Label lblAktion = new Label { Location = new Point(12, 12), Size = new Size(436, 20) };
        private readonly Label lblStatus = new Label { Location = new Point(12, 36), Size = new Size(436, 20) };
        private readonly ListBox lstProgress = new ListBox { Location = new Point(12, 60), Size = new Size(436, 160) };
        private readonly ProgressBar prgBar = new ProgressBar { Location = new Point(12, 228), Size = new Size(436, 20) };

        public frmConnection(clsMibelixMsgBox mb)
        {
            Text = "MIBELIX-SyleNo EBICS";
            ClientSize = new Size(460, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            lblAktion.Font = new Font(Font, FontStyle.Bold);
            Controls.AddRange(new Control[] { lblAktion, lblStatus, lstProgress, prgBar });
        }

        public void ShowAktion(string Text)
        {
            lblAktion.Text = Text;
            Repaint();
        }

        public void ShowStatus(string Text)
        {
            lblStatus.Text = Text;
            Repaint();
        }

        public void ShowProgress(string Text)
        {
            lstProgress.Items.Add(Text);
            lstProgress.TopIndex = lstProgress.Items.Count - 1;
            Repaint();
        }

        public void ShowProgress(int Percent)
        {
            prgBar.Value = Math.Max(prgBar.Minimum, Math.Min(prgBar.Maximum, Percent));
            Repaint();
        }

        /// <summary>Replaces the last progress line (adds one to an empty list).</summary>
        public void ShowProgressLastRow(string Text)
        {
            if (lstProgress.Items.Count == 0)
                lstProgress.Items.Add(Text);
            else
                lstProgress.Items[lstProgress.Items.Count - 1] = Text;
            Repaint();
        }

        public void DoSend(QuavaVel q, clsBanken Banken, mibelixAuftrStatus Status)
        {
            RunLater(() => q.SendAsync("send", Banken, Status, 0), true);
        }

        public void DoSync(QuavaVel q, int BankID)
        {
            RunLater(() => q.SendAsync("sync", null, mibelixAuftrStatus.aufStatusNeu, BankID), true);
        }

        public void DoBankKeysAndSync(QuavaVel q, int BankID)
        {
            RunLater(() => q.SendAsync("keysync", null, mibelixAuftrStatus.aufStatusNeu, BankID), true);
        }

        public void DoSyncBankKeys(QuavaVel q, int BankID, bool exitExe)
        {
            RunLater(() => q.SendAsync("bankkeys", null, mibelixAuftrStatus.aufStatusNeu, BankID), exitExe);
        }

        public void DoProtokoll(QuavaVel q, int BankID, bool exitExe)
        {
            RunLater(() => q.SendAsync("protokoll", null, mibelixAuftrStatus.aufStatusNeu, BankID), exitExe);
        }

        // The work starts at the first tick of the message loop that runs next.
        private void RunLater(Func<bool> work, bool exitExe)
        {
            Timer timer = new Timer { Interval = 1 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                try
                {
                    Repaint();
                    work();
                }
                finally
                {
                    Close();
                    if (exitExe) Application.ExitThread();
                }
            };
            timer.Start();
        }

        // The work runs on the UI thread: paint the changes at once.
        private void Repaint()
        {
            if (!Visible) return;
            Refresh();
            foreach (Control c in Controls) c.Refresh();
        }
    }
}
