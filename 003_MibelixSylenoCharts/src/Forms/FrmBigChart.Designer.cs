using Mibelix.Syleno.Charts.Classes;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Mibelix.Syleno.Charts.Properties;
using System.Windows.Forms.DataVisualization.Charting;
using System;

namespace Mibelix.Syleno.Charts.Forms
{
    public class FrmBigChart : Form
    {
        private int _endeZibiJahr = int.MinValue;
        private int _endeZibiMonat = int.MinValue;
        private Pen _p = null;
        private ChartHelper _hlp = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard.
        /// </summary>
        public FrmBigChart()
        {
            InitializeComponent();
            this.Icon = Resources.pie_chart;
        }

        /// <summary>
        /// Übergabe der Chart als Stream.
        /// </summary>
        /// <param name="stream">MemoryStream.</param>
        public FrmBigChart(MemoryStream stream)
            : this()
        {
            //Ich übergebe hier einen Chart als MemoryStream.

            stream.Seek(0, SeekOrigin.Begin);
            chart.Serializer.Load(stream);
            stream.Close();
            stream.Dispose();
            stream = null;
        }

        /// <summary>
        /// Extra Data in den Chart schreiben,
        /// optinale Erweiterung bzgl. Monatsgenauigkeit.
        /// </summary>
        /// <param name="endeZibiJahr">Endjahr.</param>
        /// <param name="endeZibiMonat">Endmonat.</param>
        /// <param name="p">Stift zum Zeichnen.</param>
        public void setExtraData(int endeZibiJahr, int endeZibiMonat, Pen p)
        {
            _hlp = new ChartHelper(chart);
            _endeZibiJahr = endeZibiJahr;
            _endeZibiMonat = endeZibiMonat;
            _p = p;
            chart.PostPaint += new EventHandler<ChartPaintEventArgs>(chart_PostPaint);
        }

        private void chart_PostPaint(object sender, ChartPaintEventArgs e)
        {
            _hlp.doPostPaint(_endeZibiJahr, _endeZibiMonat, e, _p);
        }
        
        /// <summary>
        /// Button zum schließen.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Komponentendesignerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBigChart));
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 493);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(811, 35);
            this.panel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button1.Location = new System.Drawing.Point(285, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(241, 28);
            this.button1.TabIndex = 0;
            this.button1.Text = "Schließen";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chart
            // 
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chart.Legends.Add(legend1);
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart.Series.Add(series1);
            this.chart.Size = new System.Drawing.Size(811, 493);
            this.chart.TabIndex = 10;
            this.chart.Text = "chart1";
            // 
            // FrmBigChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(811, 528);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.panel1);
            this.Name = "FrmBigChart";
            this.ShowInTaskbar = false;
            this.Text = "Grafik";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
    }
}
