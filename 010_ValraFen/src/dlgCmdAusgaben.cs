using System;
using System.Windows.Forms;

namespace ValraFen {
    /// <summary>
    /// Bericht: zeigt die Ausgaben der regasm- und CasPol-Aufrufe (frmMain.cmdAusgaben).
    /// </summary>
    public class dlgCmdAusgaben : System.Windows.Forms.Form {
        private System.Windows.Forms.TextBox txtAusgaben;
        private System.Windows.Forms.Button btnClose;

        public dlgCmdAusgaben() {
            InitializeComponent();
        }

        // Ausgaben in das Textfeld schreiben
        private void dlgCmdAusgaben_Load(object sender, EventArgs e) {
            string ausgaben = "";
            foreach (string ausgabe in frmMain.cmdAusgaben) {
                if (ausgabe != "") {
                    ausgaben = ausgaben + ausgabe + Environment.NewLine;
                }
            }
            txtAusgaben.Text = ausgaben;
            txtAusgaben.Select(0, 0);
        }

        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void InitializeComponent() {
            this.txtAusgaben = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtAusgaben
            // 
            this.txtAusgaben.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAusgaben.BackColor = System.Drawing.Color.White;
            this.txtAusgaben.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.txtAusgaben.Location = new System.Drawing.Point(12, 12);
            this.txtAusgaben.Multiline = true;
            this.txtAusgaben.Name = "txtAusgaben";
            this.txtAusgaben.ReadOnly = true;
            this.txtAusgaben.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtAusgaben.Size = new System.Drawing.Size(560, 360);
            this.txtAusgaben.TabIndex = 1;
            this.txtAusgaben.WordWrap = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(432, 382);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(140, 27);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Fenster schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // dlgCmdAusgaben
            // 
            this.AcceptButton = this.btnClose;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(584, 421);
            this.Controls.Add(this.txtAusgaben);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.MinimizeBox = false;
            this.Name = "dlgCmdAusgaben";
            this.ShowInTaskbar = false;
            this.Text = "Bericht";
            this.Load += new System.EventHandler(this.dlgCmdAusgaben_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
