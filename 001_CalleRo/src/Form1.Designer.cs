namespace CalleRo {
  partial class Form1 {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.tsbIntervallMinus = new System.Windows.Forms.ToolStripButton();
      this.tslIntervall = new System.Windows.Forms.ToolStripLabel();
      this.tsbIntervallPlus = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.tsbSizeMinus = new System.Windows.Forms.ToolStripButton();
      this.tsbSizePlus = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
      this.tsbLayoutHorizontal = new System.Windows.Forms.ToolStripButton();
      this.tsbLayoutVertical = new System.Windows.Forms.ToolStripButton();
      this.lblHelp = new System.Windows.Forms.Label();
      this.panelFoot = new System.Windows.Forms.Panel();
      this.cmdClose = new System.Windows.Forms.Button();
      this.panelFlicker = new System.Windows.Forms.Panel();
      this.flickerCode1 = new CalleRo.FlickerCode();
      this.toolStrip.SuspendLayout();
      this.panelFoot.SuspendLayout();
      this.panelFlicker.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.tsbIntervallMinus,
            this.tslIntervall,
            this.tsbIntervallPlus,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.tsbSizeMinus,
            this.tsbSizePlus,
            this.toolStripSeparator2,
            this.toolStripLabel3,
            this.tsbLayoutHorizontal,
            this.tsbLayoutVertical});
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(456, 25);
      this.toolStrip.TabIndex = 1;
      this.toolStrip.Text = "toolStrip1";
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new System.Drawing.Size(55, 22);
      this.toolStripLabel2.Text = "Intervall:";
      // 
      // tsbIntervallMinus
      // 
      this.tsbIntervallMinus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbIntervallMinus.Image = global::CalleRo.Properties.Resources.navigate_minus;
      this.tsbIntervallMinus.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbIntervallMinus.Name = "tsbIntervallMinus";
      this.tsbIntervallMinus.Size = new System.Drawing.Size(23, 22);
      this.tsbIntervallMinus.Text = "toolStripButton2";
      this.tsbIntervallMinus.ToolTipText = "niedriger";
      this.tsbIntervallMinus.Click += new System.EventHandler(this.tsbIntervallMinus_Click);
      // 
      // tslIntervall
      // 
      this.tslIntervall.Name = "tslIntervall";
      this.tslIntervall.Size = new System.Drawing.Size(44, 22);
      this.tslIntervall.Text = "10 ms";
      // 
      // tsbIntervallPlus
      // 
      this.tsbIntervallPlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbIntervallPlus.Image = global::CalleRo.Properties.Resources.navigate_plus;
      this.tsbIntervallPlus.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbIntervallPlus.Name = "tsbIntervallPlus";
      this.tsbIntervallPlus.Size = new System.Drawing.Size(23, 22);
      this.tsbIntervallPlus.Text = "toolStripButton1";
      this.tsbIntervallPlus.ToolTipText = "höher";
      this.tsbIntervallPlus.Click += new System.EventHandler(this.tsbIntervallPlus_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(49, 22);
      this.toolStripLabel1.Text = "Größe:";
      // 
      // tsbSizeMinus
      // 
      this.tsbSizeMinus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbSizeMinus.Image = global::CalleRo.Properties.Resources.zoom_out;
      this.tsbSizeMinus.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbSizeMinus.Name = "tsbSizeMinus";
      this.tsbSizeMinus.Size = new System.Drawing.Size(23, 22);
      this.tsbSizeMinus.Text = "toolStripButton3";
      this.tsbSizeMinus.ToolTipText = "verkleinern";
      this.tsbSizeMinus.Click += new System.EventHandler(this.tsbSizeMinus_Click);
      // 
      // tsbSizePlus
      // 
      this.tsbSizePlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbSizePlus.Image = global::CalleRo.Properties.Resources.zoom_in;
      this.tsbSizePlus.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbSizePlus.Name = "tsbSizePlus";
      this.tsbSizePlus.Size = new System.Drawing.Size(23, 22);
      this.tsbSizePlus.Text = "toolStripButton4";
      this.tsbSizePlus.ToolTipText = "vergrößern";
      this.tsbSizePlus.Click += new System.EventHandler(this.tsbSizePlus_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabel3
      // 
      this.toolStripLabel3.Name = "toolStripLabel3";
      this.toolStripLabel3.Size = new System.Drawing.Size(81, 22);
      this.toolStripLabel3.Text = "Ausrichtung:";
      // 
      // tsbLayoutHorizontal
      // 
      this.tsbLayoutHorizontal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbLayoutHorizontal.Image = global::CalleRo.Properties.Resources.layout_horizontal;
      this.tsbLayoutHorizontal.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbLayoutHorizontal.Name = "tsbLayoutHorizontal";
      this.tsbLayoutHorizontal.Size = new System.Drawing.Size(23, 22);
      this.tsbLayoutHorizontal.Text = "toolStripButton5";
      this.tsbLayoutHorizontal.ToolTipText = "horizontal";
      this.tsbLayoutHorizontal.Click += new System.EventHandler(this.tsbLayoutHorizontal_Click);
      // 
      // tsbLayoutVertical
      // 
      this.tsbLayoutVertical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbLayoutVertical.Image = global::CalleRo.Properties.Resources.layout_vertical;
      this.tsbLayoutVertical.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbLayoutVertical.Name = "tsbLayoutVertical";
      this.tsbLayoutVertical.Size = new System.Drawing.Size(23, 22);
      this.tsbLayoutVertical.Text = "toolStripButton6";
      this.tsbLayoutVertical.ToolTipText = "vertikal";
      this.tsbLayoutVertical.Click += new System.EventHandler(this.tsbLayoutVertical_Click);
      // 
      // lblHelp
      // 
      this.lblHelp.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblHelp.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHelp.Location = new System.Drawing.Point(0, 25);
      this.lblHelp.Name = "lblHelp";
      this.lblHelp.Size = new System.Drawing.Size(456, 90);
      this.lblHelp.TabIndex = 2;
      this.lblHelp.Text = resources.GetString("lblHelp.Text");
      // 
      // panelFoot
      // 
      this.panelFoot.BackColor = System.Drawing.Color.Transparent;
      this.panelFoot.Controls.Add(this.cmdClose);
      this.panelFoot.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelFoot.Location = new System.Drawing.Point(0, 330);
      this.panelFoot.Name = "panelFoot";
      this.panelFoot.Size = new System.Drawing.Size(456, 50);
      this.panelFoot.TabIndex = 3;
      // 
      // cmdClose
      // 
      this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.cmdClose.Location = new System.Drawing.Point(162, 8);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(163, 30);
      this.cmdClose.TabIndex = 0;
      this.cmdClose.Text = "Fertigstellen";
      this.cmdClose.UseVisualStyleBackColor = true;
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // panelFlicker
      // 
      this.panelFlicker.BackColor = System.Drawing.Color.Transparent;
      this.panelFlicker.Controls.Add(this.flickerCode1);
      this.panelFlicker.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelFlicker.Location = new System.Drawing.Point(0, 115);
      this.panelFlicker.Name = "panelFlicker";
      this.panelFlicker.Size = new System.Drawing.Size(456, 215);
      this.panelFlicker.TabIndex = 1;
      // 
      // flickerCode1
      // 
      this.flickerCode1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.flickerCode1.FlickerSize = 0;
      this.flickerCode1.Interval = 50;
      this.flickerCode1.Location = new System.Drawing.Point(101, 32);
      this.flickerCode1.Name = "flickerCode1";
      this.flickerCode1.Orientation = CalleRo.Orientation.Horizontal;
      this.flickerCode1.Size = new System.Drawing.Size(264, 155);
      this.flickerCode1.TabIndex = 0;
      // 
      // Form1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(456, 380);
      this.Controls.Add(this.panelFlicker);
      this.Controls.Add(this.lblHelp);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.panelFoot);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form1";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "optische TAN-Generierung";
      this.TopMost = true;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.panelFoot.ResumeLayout(false);
      this.panelFlicker.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private FlickerCode flickerCode1;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.Label lblHelp;
    private System.Windows.Forms.ToolStripButton tsbIntervallPlus;
    private System.Windows.Forms.ToolStripButton tsbIntervallMinus;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tsbSizeMinus;
    private System.Windows.Forms.ToolStripButton tsbSizePlus;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton tsbLayoutHorizontal;
    private System.Windows.Forms.ToolStripButton tsbLayoutVertical;
    private System.Windows.Forms.ToolStripLabel toolStripLabel2;
    private System.Windows.Forms.ToolStripLabel tslIntervall;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.Panel panelFoot;
    private System.Windows.Forms.Panel panelFlicker;
    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.ToolStripLabel toolStripLabel3;
  }
}
