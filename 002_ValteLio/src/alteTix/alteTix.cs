/*
 * Provides an on-screen keyboard with 26 character buttons plus a shift button and a mode button,
 * and reports each pressed character through mibelixKeyPressEvent. The constructor adds the character
 * buttons after InitializeComponent. Every resize and every toggle runs DoResize, which lays the
 * buttons out in three rows and also relabels them, so the labels always match mbShift and
 * mbZiffern. A click reads the button label, maps it back to the intended character and raises the
 * event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace alteTix
{
    public class alteTix : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public class mibelixKeyPressEventArgs : EventArgs
        {
            string mKey;

            public mibelixKeyPressEventArgs(string Key)
            {
                mKey = Key;
            }
            public string Key
            {
                get { return mKey; }
            }
        }
        public delegate void mibelixKeyPress(object sender, mibelixKeyPressEventArgs e);
        public event mibelixKeyPress mibelixKeyPressEvent;

        /// <summary>
        /// Raises mibelixKeyPressEvent only when a handler is attached; with no subscribers a key press
        /// is dropped.
        /// </summary>
        protected virtual void OnMibelixKeyPress(mibelixKeyPressEventArgs e)
        {
            if (mibelixKeyPressEvent != null)
            {
                mibelixKeyPressEvent(this, e);
            }
        }

        /// <summary>
        /// Toggled by the shift and mode buttons, and read by DoResize for labels and by
        /// Tasten_Click for letter case.
        /// </summary>
        private bool mbShift = false;
        private bool mbZiffern = false;

        private Button[] mTasten;
        private Button cmdShift;
        private Button cmdModus;
        private ToolTip ToolTip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdShift = new System.Windows.Forms.Button();
            this.cmdModus = new System.Windows.Forms.Button();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmdShift
            // 
            this.cmdShift.Font = new System.Drawing.Font("Wingdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.cmdShift.Location = new System.Drawing.Point(0, 81);
            this.cmdShift.Margin = new System.Windows.Forms.Padding(4);
            this.cmdShift.Name = "cmdShift";
            this.cmdShift.Size = new System.Drawing.Size(40, 28);
            this.cmdShift.TabIndex = 1;
            this.cmdShift.Text = "x";
            this.cmdShift.UseVisualStyleBackColor = true;
            this.cmdShift.Click += new System.EventHandler(this.cmdShift_Click);
            // 
            // cmdModus
            // 
            this.cmdModus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdModus.Location = new System.Drawing.Point(0, 119);
            this.cmdModus.Margin = new System.Windows.Forms.Padding(4);
            this.cmdModus.Name = "cmdModus";
            this.cmdModus.Size = new System.Drawing.Size(40, 28);
            this.cmdModus.TabIndex = 2;
            this.cmdModus.Text = "ABC";
            this.cmdModus.UseVisualStyleBackColor = true;
            this.cmdModus.Click += new System.EventHandler(this.cmdModus_Click);
            // 
            // alteTix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdModus);
            this.Controls.Add(this.cmdShift);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "alteTix";
            this.Size = new System.Drawing.Size(200, 185);
            this.Load += new System.EventHandler(this.alteTix_Load);
            this.Resize += new System.EventHandler(this.alteTix_Resize);
            this.ResumeLayout(false);

        }
        public alteTix()
        {
            InitializeComponent();

            // Index 0 stays unused, so key number i shows character i-1 of the label strings.
            mTasten = new Button[27];
            for (int i = 1; i < 27; i++)
            {
                mTasten[i] = new Button();
                mTasten[i].Height = 28;
                mTasten[i].Width = 28;
                mTasten[i].Name = "Taste" + i.ToString();
                mTasten[i].BackColor = cmdShift.BackColor;
                mTasten[i].Click += Tasten_Click;
                Controls.Add(mTasten[i]);
            }
            DoResize();
        }

        private void alteTix_Resize(object sender, EventArgs e)
        {
            // Mono scales the control inside InitializeComponent, before the keys exist.
            if (mTasten != null)
                DoResize();
        }

        /// <summary>
        /// Column width is a tenth of the control width and row height a third of its height. At
        /// 200x185 that gives column width 20 and row height 61, so key 20 starts the third row at
        /// Left 30 and the shift button sits at Left 170.
        /// </summary>
        private void DoResize()
        {
            int colWidth = this.Size.Width / 10;
            int rowHeight = this.Size.Height / 3;
            int i;
            for (i = 1; i < 11; i++)
            {
                mTasten[i].Left = colWidth * i - colWidth;
            }

            for (i = 11; i < 20; i++)
            {
                mTasten[i].Left = (colWidth * (i - 11)) + (colWidth / 2);
                mTasten[i].Top = rowHeight;
            }
            for (i = 20; i < 27; i++)
            {
                mTasten[i].Left = (colWidth * (i - 19)) + (colWidth / 2);
                mTasten[i].Top = rowHeight * 2;
            }
            cmdShift.Top = rowHeight * 2;
            cmdShift.Left = (colWidth * 8) + (colWidth / 2);

            cmdModus.Top = rowHeight * 2;

            if (mbZiffern)
            {
                string labels = "1234567890!$%&/()=?*+-,.;:";
                for (i = 1; i < 27; i++)
                {
                    // A single & in a button label is taken as a mnemonic prefix, so it is doubled
                    // to be shown literally.
                    if (labels.Substring(i - 1, 1) == "&")
                        mTasten[i].Text = "&&";
                    else
                        mTasten[i].Text = labels.Substring(i - 1, 1);
                }
                cmdModus.Text = "ABC";
                ToolTip.SetToolTip(cmdModus, "Auf Buchstaben umschalten");
            }
            else
            {
                string labels = "QWERTZUIOPASDFGHJKLYXCVBNM";
                for (i = 1; i < 27; i++)
                {
                    mTasten[i].Text = labels.Substring(i - 1, 1);
                }
                cmdModus.Text = "123";
                ToolTip.SetToolTip(cmdModus, "Auf Ziffern und Sonderzeichen umschalten");
            }

            if (mbShift)
            {
                cmdShift.Text = Char.ConvertFromUtf32(242);
                ToolTip.SetToolTip(cmdShift, "Auf Klein-Buchstaben umschalten");
            }
            else
            {
                cmdShift.Text = Char.ConvertFromUtf32(241);
                ToolTip.SetToolTip(cmdShift, "Auf Groß-Buchstaben umschalten");
            }
        }

        private void cmdModus_Click(object sender, EventArgs e)
        {
            mbZiffern = !mbZiffern;
            DoResize();
        }
        private void cmdShift_Click(object sender, EventArgs e)
        {
            mbShift = !mbShift;
            DoResize();
        }

        private void Tasten_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string k = btn.Text;
            // Undoes the doubling from DoResize, so subscribers receive a single &.
            if (k == "&&")
                k = "&";
            
            // Lowercases only in letter mode with shift off; characters in digit mode are passed
            // on unchanged.
            if (!mbZiffern && !mbShift)
                k = k.ToLower();

            OnMibelixKeyPress(new mibelixKeyPressEventArgs(k));
        }

        private void alteTix_Load(object sender, EventArgs e)
        {

        }
    }
}
