/*
 * Wraps one chart control and changes it in place: setChartType maps a chosen style onto the type,
 * line width and custom properties of every series, then switches 3D on or off for every chart
 * area and adjusts colour transparency. Other methods build a legend, toggle value labels, render
 * a chart into a bitmap at a requested resolution, and draw a vertical marker line while the chart
 * paints. For printing, the wrapped chart is copied by serialization into a second chart, which is
 * resized and retitled and then printed or previewed. A timer restyles the preview window once it
 * has opened.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace Mibelix.Syleno.Charts.Classes
{
    public class ChartHelper
    {
        /// <summary>
        /// The chart read or changed by every method except createBitmap and removeAllZusatzInfos;
        /// set once by the public constructor, and most methods assume it has at least one chart
        /// area or series.
        /// </summary>
        private Chart _chart = null;
        /// <summary>
        /// Private, so a helper can only be made with a chart to work on.
        /// </summary>
        private ChartHelper() { }

        /// <summary>
        /// Created anew by each preview request in doPrint and stopped by _tim_Tick once the
        /// preview dialog has been found.
        /// </summary>
        private System.Windows.Forms.Timer _tim = null;
        /// <summary>
        /// Optional icon for the preview dialog; when null the dialog keeps its own icon.
        /// </summary>
        public Icon PrintPreviewIcon { get; set; }

        public ChartHelper(Chart chart)
        {
            this._chart = chart;
        }

        public void setChartType(Enums.EnumChartStyles chartStyle, Enums.EnumDiagrammType diaType)
        {
            string customProperties = "";
            bool is3D = false;
            int borderWidth = 1;
            // Defaults are Column, border width 1, no custom properties and 2D, so a style missing
            // from the switch gives plain 2D columns. Example: Balken3DZylinder yields Bar with
            // DrawingStyle=Cylinder and 3D on.
            SeriesChartType result = SeriesChartType.Column;


            switch (chartStyle)
            {
                case Enums.EnumChartStyles.Saeule2D:
                    result = SeriesChartType.Column;
                    break;
                case Enums.EnumChartStyles.Saeule2DGestapelt:
                    result = SeriesChartType.StackedColumn;
                    break;
                // Cylinder styles only add the DrawingStyle custom property; the chart type stays
                // Column or StackedColumn.
                case Enums.EnumChartStyles.Saeule2DZylinder:
                    result = SeriesChartType.Column;
                    customProperties += "DrawingStyle=Cylinder";
                    break;
                case Enums.EnumChartStyles.Saeule2DZylinderGestapelt:
                    result = SeriesChartType.StackedColumn;
                    customProperties += "DrawingStyle=Cylinder";
                    break;
                case Enums.EnumChartStyles.Saeule3D:
                    result = SeriesChartType.Column;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Saeule3DGestapelt:
                    result = SeriesChartType.StackedColumn;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Saeule3DZylinder:
                    result = SeriesChartType.Column;
                    customProperties += "DrawingStyle=Cylinder";
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Saeule3DZylinderGestapelt:
                    result = SeriesChartType.StackedColumn;
                    customProperties += "DrawingStyle=Cylinder";
                    is3D = true;
                    break;

                case Enums.EnumChartStyles.Balken2D:
                    customProperties += "DrawingStyle=Default";
                    result = SeriesChartType.Bar;
                    break;
                case Enums.EnumChartStyles.Balken2DGestapelt:
                    result = SeriesChartType.StackedBar;
                    break;
                case Enums.EnumChartStyles.Balken2DZylinder:
                    result = SeriesChartType.Bar;
                    customProperties += "DrawingStyle=Cylinder";
                    break;
                case Enums.EnumChartStyles.Balken2DZylinderGestapelt:
                    result = SeriesChartType.StackedBar;
                    customProperties += "DrawingStyle=Cylinder";
                    break;
                case Enums.EnumChartStyles.Balken3D:
                    result = SeriesChartType.Bar;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Balken3DGestapelt:
                    result = SeriesChartType.StackedBar;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Balken3DZylinder:
                    result = SeriesChartType.Bar;
                    customProperties += "DrawingStyle=Cylinder";
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Balken3DZylinderGestapelt:
                    result = SeriesChartType.StackedBar;
                    customProperties += "DrawingStyle=Cylinder";
                    is3D = true;
                    break;

                case Enums.EnumChartStyles.Linie2D:
                    result = SeriesChartType.Line;
                    // Only the 2D line styles widen the line to 2; their 3D counterparts keep
                    // width 1.
                    borderWidth = 2;
                    break;
                case Enums.EnumChartStyles.Linie2DWelle:
                    result = SeriesChartType.Spline;
                    borderWidth = 2;
                    break;
                case Enums.EnumChartStyles.Linie2DTreppe:
                    result = SeriesChartType.StepLine;
                    borderWidth = 2;
                    break;
                case Enums.EnumChartStyles.Linie3D:
                    result = SeriesChartType.Line;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Linie3DWelle:
                    result = SeriesChartType.Spline;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Linie3DTreppe:
                    result = SeriesChartType.StepLine;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Flaeche2D:
                    result = SeriesChartType.Area;
                    break;
                case Enums.EnumChartStyles.Flaeche2DGestapelt:
                    result = SeriesChartType.StackedArea;
                    break;
                case Enums.EnumChartStyles.Flaeche2DWelle:
                    result = SeriesChartType.SplineArea;
                    break;
                case Enums.EnumChartStyles.Flaeche3D:
                    result = SeriesChartType.Area;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Flaeche3DGestapelt:
                    result = SeriesChartType.StackedArea;
                    is3D = true;
                    break;
                case Enums.EnumChartStyles.Flaeche3DWelle:
                    result = SeriesChartType.SplineArea;
                    is3D = true;
                    break;

                case Enums.EnumChartStyles.TorteExplodierenderKreis:
                    result = SeriesChartType.Pie;
                    // The three pie settings are joined with comma separators into one string:
                    // PieLabelStyle=Outside, PieDrawingStyle=SoftEdge, PieLineColor=Black.
                    customProperties += "PieLabelStyle=Outside";
                    customProperties += ", PieDrawingStyle=SoftEdge";
                    customProperties += ", PieLineColor=Black";
                    break;
            }

            // Every series gets the same type, width and properties; assigning CustomProperties
            // replaces whatever the series had, so settings from an earlier style do not survive.
            foreach (Series serie in this._chart.Series)
            {
                serie.ChartType = result;
                serie.BorderWidth = borderWidth;
                serie.CustomProperties = customProperties;
            }


            // 3D and transparency come after the series loop; checkAlphaValue works on the series
            // colours as they stand at that point.
            this.set3D(is3D);

            checkAlphaValue(chartStyle, diaType);
        }

        /// <summary>
        /// Applies to every chart area, so this helper cannot mix 2D and 3D areas.
        /// </summary>
        public void set3D(bool value)
        {
            foreach (ChartArea area in this._chart.ChartAreas)
            {
                area.Area3DStyle.Enable3D = value;
            }
        }

        /// <summary>
        /// Two steps whose order matters: unless diaType is ModulBVVBarwerte every series colour is
        /// first made fully opaque (alpha 255), then the four non-stacked area styles get alpha
        /// 100. The reset stops a translucent colour from an earlier area style carrying over to a
        /// column or line style. Example for other diagram types: a colour with alpha 100 becomes
        /// alpha 255 for Saeule2D and alpha 100 again for Flaeche3D.
        /// </summary>
        private void checkAlphaValue(Enums.EnumChartStyles chartStyle, Enums.EnumDiagrammType diaType)
        {
            if (diaType != Enums.EnumDiagrammType.ModulBVVBarwerte)
            {
                foreach (Series serie in this._chart.Series)
                {
                    serie.Color = Color.FromArgb(serie.Color.R, serie.Color.G, serie.Color.B);
                }
            }

            switch (chartStyle)
            {
                // Stacked area styles are not listed, so they keep the opacity left by the first
                // step.
                case Enums.EnumChartStyles.Flaeche2D:
                case Enums.EnumChartStyles.Flaeche2DWelle:
                case Enums.EnumChartStyles.Flaeche3D:
                case Enums.EnumChartStyles.Flaeche3DWelle:
                    foreach (Series serie in this._chart.Series)
                    {
                        serie.Color = Color.FromArgb(100, serie.Color.R, serie.Color.G, serie.Color.B);
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes the border colour from the Y axis major grid and the back colour from the first
        /// chart area, so the chart needs at least one area. The legend is only returned, not added
        /// to the chart; the caller must add it.
        /// </summary>
        public Legend initLegend(string name)
        {
            Legend legend = new Legend(name);

            legend.BorderColor = this._chart.ChartAreas[0].AxisY.MajorGrid.LineColor;
            legend.BackColor = this._chart.ChartAreas[0].BackColor;
            legend.BorderWidth = 1;
            legend.BorderDashStyle = ChartDashStyle.Solid;
            legend.LegendStyle = LegendStyle.Table;
            legend.Docking = Docking.Bottom;
            legend.Alignment = StringAlignment.Center;

            return legend;
        }

        public void refreshLabels(bool showLabels)
        {
            foreach (Series serie in this._chart.Series)
            {
                // #VALY is the chart control's keyword for the point's Y value; an empty string
                // removes the labels.
                serie.Label = showLabels ? "#VALY" : "";
            }
        }


        /// <summary>
        ///	erzeugt ein Image vom Diagramm
        /// </summary>
        /// <param name="chart">Diagramm</param>
        /// <param name="dpiX">DPIs in X eingestellt bzw. vorgegeben
        ///  beim Array Group between Bitmap ist das ein Wert von 300 !
        /// </param>
        /// <param name="dpiY">DPIs in Y eingestellt bzw. vorgegeben
        /// </param>
        /// <returns>Bitmap</returns>
        public Bitmap createBitmap(Chart chart, int dpiX, int dpiY)
        {
            // Stays null if anything fails before the bitmap is made; the error goes to
            // ErrorHandler and null is returned. If the failure comes later, the bitmap is
            // returned as drawn so far. Callers must check for null and dispose of a returned
            // bitmap.
            Bitmap bitmap = null;

            Graphics chartGraphics = null;
            Graphics bitmapGraphics = null;

            try
            {
                chartGraphics = chart.CreateGraphics();
                // Scales the on-screen size from the screen DPI to the requested DPI. Example: 800
                // pixels wide on a 96 DPI screen with dpiX 300 gives 800 * 300 / 96 = 2500 pixels;
                // the int cast cuts off fractions.
                int iBmpWidth = (int)((chart.Width * dpiX) / chartGraphics.DpiX);
                int iBmpHeight = (int)((chart.Height * dpiY) / chartGraphics.DpiY);

                bitmap = new Bitmap(iBmpWidth, iBmpHeight, PixelFormat.Format32bppArgb);
                // With this resolution the bitmap's physical size matches the chart's on-screen
                // size, e.g. 2500 / 300 = 800 / 96 inches.
                bitmap.SetResolution(dpiX, dpiY);
                bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap);
                // PrintPaint draws the whole chart scaled into the rectangle, which covers the
                // full bitmap.
                chart.Printing.PrintPaint(bitmapGraphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            finally
            {
                // Both Graphics objects are released whether or not drawing succeeded; the bitmap
                // is not, since it is the result.
                if (null != chartGraphics)
                {
                    chartGraphics.Dispose();
                }
                if (null != bitmapGraphics)
                {
                    bitmapGraphics.Dispose();
                }
            }

            return (bitmap);

        }
        /// <summary>
        /// führt den Druckvorgang aus
        /// </summary>
        /// <param name="chartPrint">Chart, der gedruckt werden soll</param>
        /// <param name="colorAxisLine">Farbe der Gitterlinien der Y-Achse</param>
        /// <param name="showPrintPreview">wird eine Seitenansicht gewünscht ?</param>
        /// <param name="chartTitle4Print">Text, der als Titel gedruckt werden soll - ACHTUNG: die Gesamtlänge darf 70 Zeichen nicht überschreiten!</param>
        public void doPrint(Chart chartPrint, Color colorAxisLine, bool showPrintPreview = false, string chartTitle4Print = null)
        {
            //hier die Werte aus dem Chart-Objekt mit den Werten ins Druck-Chart füllen

            _chart.Serializer.Content = SerializationContents.All;
            // Saving all content of the wrapped chart and loading it into chartPrint gives the
            // print chart the same series, areas and appearance; this comes first, since a later
            // load would overwrite the print settings made below.
            MemoryStream memStream = new MemoryStream();
            _chart.Serializer.Save(memStream);
            // The stream is rewound because Save leaves the position at the end, where Load would
            // find nothing to read.
            memStream.Seek(0, SeekOrigin.Begin);
            chartPrint.Serializer.Load(memStream);
            memStream.Close();
            memStream.Dispose();
            memStream = null;

            // A null or empty title keeps the titles copied from the wrapped chart; otherwise all
            // are replaced by one 12 point Arial title.
            if (!string.IsNullOrEmpty(chartTitle4Print))
            {
                chartPrint.Titles.Clear();
                Title title = new Title(chartTitle4Print);
                title.Font = new System.Drawing.Font("Arial", 12);
                chartPrint.Titles.Add(title);
            }

            // Custom X axis labels are cleared only on the print copy; the wrapped chart keeps
            // them.
            removeAllZusatzInfos(chartPrint);

            // A fixed size makes the printed layout independent of the chart's size on screen.
            chartPrint.Size = new Size(2970, 2100);

            chartPrint.ChartAreas[0].AxisY.MajorGrid.LineColor = colorAxisLine;
            chartPrint.Printing.PrintDocument.DefaultPageSettings.Landscape = true;

            chartPrint.Printing.PrintDocument.DocumentName = "Syleno Grafik";
            //um Euro einstellen ziu könen halte ich 50 für sinnvoll
            chartPrint.Printing.PrintDocument.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50);

            // Candidate resolutions are read from the wrapped chart's printer settings, while a
            // match is set on the print chart's page settings; with several matches the last one
            // wins.
            foreach (PrinterResolution pr in _chart.Printing.PrintDocument.PrinterSettings.PrinterResolutions)
            {
                if (pr.Kind.ToString() == "HIGH")
                {
                    // Change printer resolution.
                    chartPrint.Printing.PrintDocument.DefaultPageSettings
                           .PrinterResolution = pr;
                }
            }

            if (!showPrintPreview)
            {
                // Print(true) shows the printer dialog before printing.
                chartPrint.Printing.Print(true);
            }
            else
            {
                // The timer starts before PrintPreview because that call shows the dialog modally
                // and returns only when it closes; ticks still fire through the dialog's message
                // loop and restyle it once it is open.
                _tim = new Timer();
                _tim.Interval = 500;
                _tim.Tick += new EventHandler(_tim_Tick);
                _tim.Start();
                chartPrint.Printing.PrintPreview();
            }
        }

        private void _tim_Tick(object sender, EventArgs e)
        {
            // Scans all open forms every 500 ms until a PrintPreviewDialog is found; if none
            // appears the timer keeps running.
            foreach (Form f in Application.OpenForms)
            {
                if (f is PrintPreviewDialog)
                {
                    if (PrintPreviewIcon != null)
                    {
                        f.Icon = PrintPreviewIcon;
                    }
                    f.WindowState = FormWindowState.Maximized;
                    f.Text = "MIBELIX SYLENO - Seitenansicht";
                    // Stopping here makes the restyling happen once per preview.
                    _tim.Stop();
                }
            }
        }
        /// <summary>
        /// Entfernt bei Chart alle zusätzlichen Elemente
        /// Diese sind Zebi- und Zinsbindungs-Überhang
        /// </summary>
        /// <param name="myChart">Chart</param>
        public void removeAllZusatzInfos(Chart myChart)
        {
            //Achtung, diese Methode entfernt die zusätzlichen Elemente generell
            //obwohl ich das überstehende Jahr hier auch hätte zurücksetzen können
            myChart.ChartAreas[0].AxisX.CustomLabels.Clear();
        }

        /// <summary>
        /// Draws a vertical line with the given pen from the Y axis maximum down to Y = 0, at month
        /// endeZibiMonat within year endeZibiJahr. The gap between the first two points of the
        /// first series is taken as one year and split into twelve months. Example: points at
        /// relative X 10 and 18 give a month of 8 / 12 ≈ 0.67; a year point at 26 with month 6 puts
        /// the line at 26 + 4 = 30.
        /// </summary>
        public void doPostPaint(int endeZibiJahr, int endeZibiMonat, ChartPaintEventArgs e, Pen pen)
        {
            try
            {
                //nur Berechnung machen, wenn auch mehr als ein Jahr angezeigt wird
                if (_chart.Series[0].Points.Count <= 1)
                {
                    // With fewer than two points there is no year width to measure, so nothing is
                    // drawn.
                    return;
                }
                //Bereich bestimmen, in dem gerechnet wird
                ChartArea ca = _chart.ChartAreas[0];

                //auf welche Grafikcontaier wird gezeichnet?
                Graphics g = e.ChartGraphics.Graphics;
                //um welchen Datenpunkt (Wert) geht es in den Balken
                DataPoint datenPunkt = null;
                //Datenpunkt, von welchem aus der Balken gemalt werden soll, sprich: Jahr des Endes Zinsbindung
                foreach (DataPoint dp in _chart.Series[0].Points)
                {
                    // The year must equal a point's X value exactly; with no match datenPunkt
                    // stays null, the next line throws and the empty catch ends the method without
                    // drawing.
                    if (dp.XValue == endeZibiJahr)
                    {
                        datenPunkt = dp;
                        break;
                    }
                }
                //welche X-Wert hat der Datenpunkt?
                float x = (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.X, datenPunkt.XValue);
                float y1 = (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.Y, datenPunkt.YValues[0]);

                float xStuetz = (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.X, _chart.Series[0].Points[1].XValue);
                xStuetz = xStuetz - (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.X, _chart.Series[0].Points[0].XValue);
                float posMonth = xStuetz / 12;

                // Month 0 puts the line on the year's point; each further month moves it one
                // twelfth of the year width along the X axis.
                x = x + (posMonth * endeZibiMonat);

                //Startpunkt des Balkens
                PointF pt1 = new PointF(x, (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.Y, (float)_chart.ChartAreas[0].AxisY.Maximum));
                //Endpunkt des Balkens
                PointF pt2 = new PointF(x, (float)e.ChartGraphics.GetPositionFromAxis(ca.Name, AxisName.Y, 0));

                // GetPositionFromAxis returns relative chart coordinates, so both ends are
                // converted to absolute pixels before DrawLine.
                pt1 = e.ChartGraphics.GetAbsolutePoint(pt1);
                pt2 = e.ChartGraphics.GetAbsolutePoint(pt2);

                //und jetz den Balken malen
                g.DrawLine(pen, pt1, pt2);
            }
            catch (Exception)
            { }
        }
    }
}
