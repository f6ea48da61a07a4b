/*
 * Shows a dialog with one row for each valid entry in frmMain's shared arrays: the file name, the
 * file version read from the file, and a registry value whose name is that file name. On Load, it
 * picks a key under HKEY_LOCAL_MACHINE based on frmMain.programm, then walks isValidNetAssembly
 * and filePaths in step. It fills label rows 1 to 5 in order and swallows any failed registry
 * read, so that cell keeps its designer text " ".
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ValraFen {
    /// <summary>
    /// MsgBox für DLL Infos.
    /// </summary>
    public class frmShowAssemblyInfos : System.Windows.Forms.Form {
        /// <summary>
        /// Registry Subkey
        /// </summary>
        private Microsoft.Win32.RegistryKey myKey;

        /// <summary>
        /// The three group boxes form columns, and row k in each column belongs to display slot k,
        /// counted from the top.
        /// </summary>
        private System.Windows.Forms.GroupBox grpBoxDlls;
        private System.Windows.Forms.Label lblDLL4;
        private System.Windows.Forms.Label lblDLL3;
        private System.Windows.Forms.Label lblDLL2;
        private System.Windows.Forms.Label lblDLL1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblVers4;
        private System.Windows.Forms.Label lblVers3;
        private System.Windows.Forms.Label lblVers2;
        private System.Windows.Forms.Label lblVers1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblVersReg4;
        private System.Windows.Forms.Label lblVersReg3;
        private System.Windows.Forms.Label lblVersReg2;
        private System.Windows.Forms.Label lblVersReg1;
        private System.Windows.Forms.Button btnClose;
        private Label lblDLL5;
        private Label lblVersion5;
        private Label lblEintrag5;
        /// <summary>
        /// The next display slot to fill, starting at 1. It rises only for valid entries and is
        /// never reset, so slots are filled in a single pass.
        /// </summary>
        private int counter = 1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmShowAssemblyInfos() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// initialisiert die Form.
        /// </summary>
        private void frmShowAssemblyInfos_Load(object sender, System.EventArgs e) {
            // Zugriff auf die Registry
            if (frmMain.programm == frmMain.MIBELIXProgramm.OPTIFI)
                myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MIBELIX AG\MIBELIX-OPTIFI");
            // This is a separate if, not an else. If programm matches neither value, myKey stays
            // null, every GetValue call below throws, and the catch leaves all registry cells
            // blank.
            if (frmMain.programm == frmMain.MIBELIXProgramm.BAS)
                myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MIBELIX AG\MIBELIX-BAS");

            // ------- eigentlicher Code -------
            for (int i = 0; i < frmMain.isValidNetAssembly.Length; i++) {
                // filePaths is indexed by the same i, so it needs at least as many entries as
                // isValidNetAssembly. For example, {false, true, true} puts filePaths[1] in slot 1
                // and filePaths[2] in slot 2.
                if (frmMain.isValidNetAssembly[i]) {
                    FileVersionInfo fInfo = FileVersionInfo.GetVersionInfo(frmMain.filePaths[i]);
                    switch (counter) {
                        case 1:
                            // The registry value name is the bare file name shown in this label,
                            // so the label must be set before the lookup. RegistryKey.GetValue
                            // returns null for a missing name, and the following ToString then
                            // throws into the empty catch.
                            lblDLL1.Text = System.IO.Path.GetFileName(frmMain.filePaths[i]);
                            lblVers1.Text = fInfo.FileVersion;
                            // hole Wert von Registry
                            try { lblVersReg1.Text = myKey.GetValue(lblDLL1.Text).ToString(); }
                            catch { }
                            break;
                        case 2:
                            lblDLL2.Text = System.IO.Path.GetFileName(frmMain.filePaths[i]);
                            lblVers2.Text = fInfo.FileVersion;
                            // hole Wert von Registry
                            try { lblVersReg2.Text = myKey.GetValue(lblDLL2.Text).ToString(); }
                            catch { }
                            break;
                        case 3:
                            lblDLL3.Text = System.IO.Path.GetFileName(frmMain.filePaths[i]);
                            lblVers3.Text = fInfo.FileVersion;
                            // hole Wert von Registry
                            try { lblVersReg3.Text = myKey.GetValue(lblDLL3.Text).ToString(); }
                            catch { }
                            break;
                        case 4:
                            lblDLL4.Text = System.IO.Path.GetFileName(frmMain.filePaths[i]);
                            lblVers4.Text = fInfo.FileVersion;
                            // hole Wert von Registry
                            try { lblVersReg4.Text = myKey.GetValue(lblDLL4.Text).ToString(); }
                            catch { }
                            break;
                        // The sixth and later valid entries match no case and are never shown,
                        // though counter still advances.
                        case 5:
                            lblDLL5.Text = System.IO.Path.GetFileName(frmMain.filePaths[i]);
                            lblVersion5.Text = fInfo.FileVersion;
                            // hole Wert von Registry
                            try { lblEintrag5.Text = myKey.GetValue(lblDLL5.Text).ToString(); }
                            catch { }
                            break;
                    }
                    // Incrementing only inside the validity check keeps the slots packed with no
                    // gaps for skipped entries.
                    counter++;
                }
            }
        }

        /// <summary>
        /// This handler is wired to the version and registry labels of rows 1 to 4 only. It changes
        /// the whole form's cursor, and MouseLeave restores it.
        /// </summary>
        private void lblVers1_MouseHover(object sender, System.EventArgs e) {
            this.Cursor = Cursors.Hand;
        }

        private void lblVers1_MouseLeave(object sender, System.EventArgs e) {
            this.Cursor = Cursors.Default;
        }

        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing) {
            // components is disposed only on an explicit Dispose, not from a finalizer, before the
            // base form releases its own handles.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShowAssemblyInfos));
            this.grpBoxDlls = new System.Windows.Forms.GroupBox();
            this.lblDLL5 = new System.Windows.Forms.Label();
            this.lblDLL4 = new System.Windows.Forms.Label();
            this.lblDLL3 = new System.Windows.Forms.Label();
            this.lblDLL2 = new System.Windows.Forms.Label();
            this.lblDLL1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblVersion5 = new System.Windows.Forms.Label();
            this.lblVers4 = new System.Windows.Forms.Label();
            this.lblVers3 = new System.Windows.Forms.Label();
            this.lblVers2 = new System.Windows.Forms.Label();
            this.lblVers1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblEintrag5 = new System.Windows.Forms.Label();
            this.lblVersReg4 = new System.Windows.Forms.Label();
            this.lblVersReg3 = new System.Windows.Forms.Label();
            this.lblVersReg2 = new System.Windows.Forms.Label();
            this.lblVersReg1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpBoxDlls.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxDlls
            // 
            this.grpBoxDlls.Controls.Add(this.lblDLL5);
            this.grpBoxDlls.Controls.Add(this.lblDLL4);
            this.grpBoxDlls.Controls.Add(this.lblDLL3);
            this.grpBoxDlls.Controls.Add(this.lblDLL2);
            this.grpBoxDlls.Controls.Add(this.lblDLL1);
            this.grpBoxDlls.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpBoxDlls.Location = new System.Drawing.Point(14, 29);
            this.grpBoxDlls.Name = "grpBoxDlls";
            this.grpBoxDlls.Size = new System.Drawing.Size(224, 153);
            this.grpBoxDlls.TabIndex = 0;
            this.grpBoxDlls.TabStop = false;
            this.grpBoxDlls.Text = "DLLs";
            // 
            // lblDLL5
            // 
            this.lblDLL5.AutoSize = true;
            this.lblDLL5.Location = new System.Drawing.Point(6, 126);
            this.lblDLL5.Name = "lblDLL5";
            this.lblDLL5.Size = new System.Drawing.Size(11, 13);
            this.lblDLL5.TabIndex = 4;
            this.lblDLL5.Text = " ";
            // 
            // lblDLL4
            // 
            this.lblDLL4.AutoSize = true;
            this.lblDLL4.Location = new System.Drawing.Point(6, 104);
            this.lblDLL4.Name = "lblDLL4";
            this.lblDLL4.Size = new System.Drawing.Size(11, 13);
            this.lblDLL4.TabIndex = 3;
            this.lblDLL4.Text = " ";
            // 
            // lblDLL3
            // 
            this.lblDLL3.AutoSize = true;
            this.lblDLL3.Location = new System.Drawing.Point(6, 82);
            this.lblDLL3.Name = "lblDLL3";
            this.lblDLL3.Size = new System.Drawing.Size(11, 13);
            this.lblDLL3.TabIndex = 2;
            this.lblDLL3.Text = " ";
            // 
            // lblDLL2
            // 
            this.lblDLL2.AutoSize = true;
            this.lblDLL2.Location = new System.Drawing.Point(6, 60);
            this.lblDLL2.Name = "lblDLL2";
            this.lblDLL2.Size = new System.Drawing.Size(11, 13);
            this.lblDLL2.TabIndex = 1;
            this.lblDLL2.Text = " ";
            // 
            // lblDLL1
            // 
            this.lblDLL1.AutoSize = true;
            this.lblDLL1.Location = new System.Drawing.Point(6, 38);
            this.lblDLL1.Name = "lblDLL1";
            this.lblDLL1.Size = new System.Drawing.Size(11, 13);
            this.lblDLL1.TabIndex = 0;
            this.lblDLL1.Text = " ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblVersion5);
            this.groupBox1.Controls.Add(this.lblVers4);
            this.groupBox1.Controls.Add(this.lblVers3);
            this.groupBox1.Controls.Add(this.lblVers2);
            this.groupBox1.Controls.Add(this.lblVers1);
            this.groupBox1.Location = new System.Drawing.Point(245, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(100, 153);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dateiversion";
            // 
            // lblVersion5
            // 
            this.lblVersion5.AutoSize = true;
            this.lblVersion5.Location = new System.Drawing.Point(7, 126);
            this.lblVersion5.Name = "lblVersion5";
            this.lblVersion5.Size = new System.Drawing.Size(11, 13);
            this.lblVersion5.TabIndex = 4;
            this.lblVersion5.Text = " ";
            // 
            // lblVers4
            // 
            this.lblVers4.AutoSize = true;
            this.lblVers4.Location = new System.Drawing.Point(7, 104);
            this.lblVers4.Name = "lblVers4";
            this.lblVers4.Size = new System.Drawing.Size(11, 13);
            this.lblVers4.TabIndex = 3;
            this.lblVers4.Text = " ";
            this.lblVers4.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVers4.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVers3
            // 
            this.lblVers3.AutoSize = true;
            this.lblVers3.Location = new System.Drawing.Point(7, 82);
            this.lblVers3.Name = "lblVers3";
            this.lblVers3.Size = new System.Drawing.Size(11, 13);
            this.lblVers3.TabIndex = 2;
            this.lblVers3.Text = " ";
            this.lblVers3.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVers3.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVers2
            // 
            this.lblVers2.AutoSize = true;
            this.lblVers2.Location = new System.Drawing.Point(7, 60);
            this.lblVers2.Name = "lblVers2";
            this.lblVers2.Size = new System.Drawing.Size(11, 13);
            this.lblVers2.TabIndex = 1;
            this.lblVers2.Text = " ";
            this.lblVers2.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVers2.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVers1
            // 
            this.lblVers1.AutoSize = true;
            this.lblVers1.Location = new System.Drawing.Point(7, 38);
            this.lblVers1.Name = "lblVers1";
            this.lblVers1.Size = new System.Drawing.Size(11, 13);
            this.lblVers1.TabIndex = 0;
            this.lblVers1.Text = " ";
            this.lblVers1.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVers1.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblEintrag5);
            this.groupBox2.Controls.Add(this.lblVersReg4);
            this.groupBox2.Controls.Add(this.lblVersReg3);
            this.groupBox2.Controls.Add(this.lblVersReg2);
            this.groupBox2.Controls.Add(this.lblVersReg1);
            this.groupBox2.Location = new System.Drawing.Point(351, 29);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(108, 153);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Registryeintrag";
            // 
            // lblEintrag5
            // 
            this.lblEintrag5.AutoSize = true;
            this.lblEintrag5.Location = new System.Drawing.Point(6, 126);
            this.lblEintrag5.Name = "lblEintrag5";
            this.lblEintrag5.Size = new System.Drawing.Size(11, 13);
            this.lblEintrag5.TabIndex = 5;
            this.lblEintrag5.Text = " ";
            // 
            // lblVersReg4
            // 
            this.lblVersReg4.AutoSize = true;
            this.lblVersReg4.Location = new System.Drawing.Point(6, 104);
            this.lblVersReg4.Name = "lblVersReg4";
            this.lblVersReg4.Size = new System.Drawing.Size(11, 13);
            this.lblVersReg4.TabIndex = 4;
            this.lblVersReg4.Text = " ";
            this.lblVersReg4.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVersReg4.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVersReg3
            // 
            this.lblVersReg3.AutoSize = true;
            this.lblVersReg3.Location = new System.Drawing.Point(6, 82);
            this.lblVersReg3.Name = "lblVersReg3";
            this.lblVersReg3.Size = new System.Drawing.Size(11, 13);
            this.lblVersReg3.TabIndex = 3;
            this.lblVersReg3.Text = " ";
            this.lblVersReg3.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVersReg3.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVersReg2
            // 
            this.lblVersReg2.AutoSize = true;
            this.lblVersReg2.Location = new System.Drawing.Point(6, 60);
            this.lblVersReg2.Name = "lblVersReg2";
            this.lblVersReg2.Size = new System.Drawing.Size(11, 13);
            this.lblVersReg2.TabIndex = 2;
            this.lblVersReg2.Text = " ";
            this.lblVersReg2.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVersReg2.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // lblVersReg1
            // 
            this.lblVersReg1.AutoSize = true;
            this.lblVersReg1.Location = new System.Drawing.Point(6, 38);
            this.lblVersReg1.Name = "lblVersReg1";
            this.lblVersReg1.Size = new System.Drawing.Size(11, 13);
            this.lblVersReg1.TabIndex = 1;
            this.lblVersReg1.Text = " ";
            this.lblVersReg1.MouseLeave += new System.EventHandler(this.lblVers1_MouseLeave);
            this.lblVersReg1.MouseHover += new System.EventHandler(this.lblVers1_MouseHover);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(14, 205);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(114, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Fenster schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmShowAssemblyInfos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 238);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpBoxDlls);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShowAssemblyInfos";
            this.Text = "DLLInfo";
            this.Load += new System.EventHandler(this.frmShowAssemblyInfos_Load);
            this.grpBoxDlls.ResumeLayout(false);
            this.grpBoxDlls.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
