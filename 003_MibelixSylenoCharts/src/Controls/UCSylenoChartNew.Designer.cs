namespace Mibelix.Syleno.Charts.Controls {
	partial class UCSylenoChartNew {
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
			chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
			chartPrint = new System.Windows.Forms.DataVisualization.Charting.Chart();
			flowPanel = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(chart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(chartPrint)).BeginInit();
			flowPanel.SuspendLayout();
			SuspendLayout();
			// 
			// chart
			// 
			chartArea1.Name = "ChartArea1";
			chart.ChartAreas.Add(chartArea1);
			legend1.Name = "Legend1";
			chart.Legends.Add(legend1);
			chart.Location = new System.Drawing.Point(3, 3);
			chart.Name = "chart";
			series1.ChartArea = "ChartArea1";
			series1.Legend = "Legend1";
			series1.Name = "Series1";
			chart.Series.Add(series1);
			chart.Size = new System.Drawing.Size(620, 394);
			chart.TabIndex = 11;
			chart.TabStop = false;
			chart.Text = "chart1";
			// 
			// chartPrint
			// 
			chartArea2.Name = "ChartArea1";
			chartPrint.ChartAreas.Add(chartArea2);
			legend2.Name = "Legend1";
			chartPrint.Legends.Add(legend2);
			chartPrint.Location = new System.Drawing.Point(275, 181);
			chartPrint.Name = "chartPrint";
			series2.ChartArea = "ChartArea1";
			series2.Legend = "Legend1";
			series2.Name = "Series1";
			chartPrint.Series.Add(series2);
			chartPrint.Size = new System.Drawing.Size(77, 39);
			chartPrint.TabIndex = 13;
			chartPrint.Text = "chart1";
			chartPrint.Visible = false;
			// 
			// flowPanel
			// 
			flowPanel.AutoScroll = true;
			flowPanel.BackColor = System.Drawing.Color.White;
			flowPanel.Controls.Add(chart);
			flowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			flowPanel.Location = new System.Drawing.Point(0, 0);
			flowPanel.Name = "flowPanel";
			flowPanel.Size = new System.Drawing.Size(626, 400);
			flowPanel.TabIndex = 14;
			flowPanel.Resize += new System.EventHandler(flowPanel_Resize);
			// 
			// UCSylenoChartNew
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			Controls.Add(flowPanel);
			Controls.Add(chartPrint);
			Name = "UCSylenoChartNew";
			Size = new System.Drawing.Size(626, 400);
			((System.ComponentModel.ISupportInitialize)(chart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(chartPrint)).EndInit();
			flowPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataVisualization.Charting.Chart chart;
		private System.Windows.Forms.DataVisualization.Charting.Chart chartPrint;
		private System.Windows.Forms.FlowLayoutPanel flowPanel;
	}
}
