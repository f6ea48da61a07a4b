/*
 * Shows log lines in a list box that always scrolls to the newest entry and stretches with the
 * form's width.
 */
using System;
using System.Windows.Forms;

namespace ValteLio {
    public partial class frmDebug : Form {

        public frmDebug() {
            InitializeComponent();
        }

        public void DoLog(string Text) {
            lstOut.Items.Add(Text);
            // Keeps the newest line visible.
            lstOut.TopIndex = lstOut.Items.Count - 1;
        }
        private void frmDebug_Load(object sender, EventArgs e) {
        }

        private void frmDebug_Resize(object sender, EventArgs e) {
            lstOut.Width = Width - 20;
        }
    }
}
