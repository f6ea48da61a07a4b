/*
 * Hosts a COM-visible chart control that fills a Windows Forms chart from a DataContainerSyleno
 * and can save it as an image, copy it to the clipboard or print it. The constructor runs the
 * designer setup and then init, which creates the ChartHelper _hlp, styles the chart area and
 * legend, and hooks up printing; setters that call _hlp depend on this having run. showData fills
 * the chart through the FillHandler _fHdl, then applies pie labels, percent tooltips and label
 * formatting, and keeps the container in _lastDc. Several property setters replay _lastDc so that
 * a changed option redraws existing data. Printing goes through the hidden chartPrint, not through
 * the visible chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.IO;
using System.Reflection.Emit;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

namespace Mibelix.Syleno.Charts.Controls {
    /// <summary>
    /// Kontrollelement zur Ausgabe spezifischer Balkendiagramme
    /// </summary>
    [Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
    [ProgId("SylenoChart.MyUC")]
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Mibelix.Syleno.Charts.Controls.__UCSylenoChartNew")]
    public partial class UCSylenoChartNew : UserControl, _UCSylenoChartNew {

        /// <summary>
        /// Stored separately from the chart so that BlackAndWhite can switch back to this color
        /// after showing _colorBWAreaBackground.
        /// </summary>
        private Color _colorAreaBackground = Color.FromArgb(247, 239, 224);
        private Color _colorBWAreaBackground = Color.White;
        private Color _colorAreaLines = Color.FromArgb(227, 216, 192);
        private Color _colorAxisLines = Color.FromArgb(125, 94, 31);

        /// <summary>
        /// The pie style TorteExplodierenderKreis drives special handling in ChartTypeAsInt,
        /// ShowLabels, ShowPercent, showData and doFormatDataPointLabelsAsCurrency.
        /// </summary>
        private EnumChartStyles _chartStyle = EnumChartStyles.Balken2D;
        /// <summary>
        /// Created in init, which the constructor calls, so that setters calling it
        /// (ChartTypeAsInt, ShowLabels, ShowPercent, BlackAndWhite) have an instance.
        /// </summary>
        private ChartHelper _hlp = null;
        private bool _showLegend = true;
        private bool _showLabels = true;
        private bool _showPercent = false;
        private bool _blackAndWhite = false;
        /// <summary>
        /// Kept after ShowLegend clears the chart's legends, so that the same legend can be added
        /// again.
        /// </summary>
        private Legend _legend = null;
        /// <summary>
        /// Currency selects the axis format "C0" or a custom currency format; any other value
        /// selects "P".
        /// </summary>
        private EnumAxisYFormat _axisYFormat = EnumAxisYFormat.Currency;
        private int _axisXInterval = 1;
        private string _axisXCustomLabel = null;
        /// <summary>
        /// Its blackAndWhite and Currency values are set by the matching setters and are used on
        /// the next fill.
        /// </summary>
        private FillHandler _fHdl = new FillHandler();
        /// <summary>
        /// Set only after showData has filled the chart without an exception; option setters pass
        /// it back to showData to redraw.
        /// </summary>
        private DataContainerSyleno _lastDc = null;
        /// <summary>
        /// True only during the assignment in the ChartWidth setter, so flowPanel_Resize does not
        /// recompute the size if that assignment raises Resize.
        /// </summary>
        private bool _cameFromSetChartWidth = false;
        /// <summary>
        /// Null, empty or "EUR" in any letter case selects the standard currency formats "C" and
        /// "C0"; any other value is written as text after the number.
        /// </summary>
        private string _currency = null;

        public const string ClassId = "806c9dcc-010a-48c7-bb14-bd1703b6ef62";
        public const string InterfaceId = "4680991d-6c98-4d53-9772-416e2462fb80";
        public const string EventsId = "ead0f92f-0baf-46c9-a42c-fe036d41c43e";

        /// <summary>
        /// Called when the assembly is registered for COM; all the work is done by
        /// ComRegistration.RegisterControl.
        /// </summary>
        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        static void Register(Type t) {
            ComRegistration.RegisterControl(t);
        }

        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        static void Unregister(Type t) {
            ComRegistration.UnregisterControl(t);
        }


        /// <summary>
        /// ColorAreaBackground als RGB-Wert (Basis: 0). RGB-Wert kann mit RGB-Funktion ermittelt werden.
        /// </summary>
        public int BackgroundColorAreaAsRgb {
            // Uses the OLE color layout, with red in the lowest byte: a value of 255 becomes pure
            // red.
            get { return System.Drawing.ColorTranslator.ToOle(this._colorAreaBackground); }
            set {
                this._colorAreaBackground = System.Drawing.ColorTranslator.FromOle(value);
                // Applied at once, whatever BlackAndWhite is set to; BlackAndWhite puts back the
                // stored color when it is switched off.
                this.chart.ChartAreas[0].BackColor = this._colorAreaBackground;
                foreach (Legend legend in this.chart.Legends) {
                    legend.BackColor = this._colorAreaBackground;
                }
            }
        }

        /// <summary>
        /// ColorAreaLines als RGB-Wert (Basis: 0). RGB-Wert kann mit RGB-Funktion ermittelt werden.
        /// </summary>
        public int ColorAreaLinesAsRgb {
            get { return System.Drawing.ColorTranslator.ToOle(this._colorAreaLines); }
            set {
                this._colorAreaLines = System.Drawing.ColorTranslator.FromOle(value);
                // Y grid lines and legend borders share this color.
                this.chart.ChartAreas[0].AxisY.MajorGrid.LineColor = this._colorAreaLines;
                foreach (Legend legend in this.chart.Legends) {
                    legend.BorderColor = this._colorAreaLines;
                }
            }
        }

        /// <summary>
        /// ColorAxisLines als RGB-Wert (Basis: 0). RGB-Wert kann mit RGB-Funktion ermittelt werden.
        /// </summary>
        public int ColorAxisLinesAsRgb {
            get { return System.Drawing.ColorTranslator.ToOle(this._colorAxisLines); }
            set {
                this._colorAxisLines = System.Drawing.ColorTranslator.FromOle(value);
                this.chart.ChartAreas[0].AxisY.LineColor = this._colorAxisLines;
                this.chart.ChartAreas[0].AxisX.LineColor = this._colorAxisLines;
            }
        }

        /// <summary>
        /// Chartart == Balken-, Torten-, Kurven-, Flächen, etc.
        /// </summary>
        public int ChartTypeAsInt {
            // The int is cast to EnumChartStyles without a check; getAvailableChartTypes lists the
            // values that callers can pass.
            get { return (int)this._chartStyle; }
            set {
                // Kept so the style can be restored when the pie style is rejected.
                EnumChartStyles previousStyle = this._chartStyle;
                this._chartStyle = (EnumChartStyles)value;
                // The pie style allows one series only; with more, a message box is shown and the
                // method returns before _hlp.setChartType, so the chart keeps its old type.
                if (this._chartStyle == EnumChartStyles.TorteExplodierenderKreis) {
                    if (this.chart.Series.Count > 1) {
                        System.Windows.Forms.MessageBox.Show("Beim gewähltem Chartstyle darf nur eine DataSeria übergeben werden.");
                        this._chartStyle = previousStyle;
                        return;
                    }
                    // Pie series are drawn without a gradient; every other style sets LeftRight on
                    // all series.
                    if (this.chart.Series.Count > 0) {
                        foreach (Series s in this.chart.Series) {
                            s.BackGradientStyle = GradientStyle.None;
                        }
                    }
                    // Redrawing the last data rebuilds the pie point colors and labels.
                    if (null != this._lastDc) {
                        this.showData(this._lastDc);
                    }
                }
                else {
                    foreach (Series s in this.chart.Series) {
                        s.BackGradientStyle = GradientStyle.LeftRight;
                    }
                }
                // Called last, so the helper gets the final style after any redraw.
                this._hlp.setChartType(this._chartStyle, EnumDiagrammType.Syleno);
            }
        }

        /// <summary>
        /// Zeigt eine Legende an.
        /// </summary>
        public bool ShowLegend {
            get { return this._showLegend; }
            set {
                this._showLegend = value;
                // Adds the stored _legend back only when the chart has no legend, so setting true
                // twice does not add it twice.
                if (this._showLegend) {
                    if (this.chart.Legends.Count <= 0) {
                        this.chart.Legends.Add(this._legend);
                    }
                }
                else {
                    this.chart.Legends.Clear();
                }
            }
        }

        /// <summary>
        /// Zeigt die Datenbeschriftung in der Grafik an.
        /// </summary>
        public bool ShowLabels {
            get { return this._showLabels; }
            set {
                this._showLabels = value;
                // For non-pie styles, doFormatDataPointLabelsAsCurrency below then sets the point
                // labels; for the pie style the data is drawn again.
                this._hlp.refreshLabels(this._showLabels);
                if (this._chartStyle == EnumChartStyles.TorteExplodierenderKreis) {
                    if (null != this._lastDc) {
                        this.showData(this._lastDc);
                        // The chart type is applied again after the refill, and the first series'
                        // PieLabelStyle is set to Outside or Disabled.
                        this._hlp.setChartType(this._chartStyle, EnumDiagrammType.Syleno);
                        if (this.chart.Series.Count > 0) {
                            this.chart.Series[0]["PieLabelStyle"] = this._showLabels ? "Outside" : "Disabled";
                        }
                    }
                }
                this.doFormatDataPointLabelsAsCurrency();
            }
        }

        /// <summary>
        /// Zeigt in der Grafik die Beträge als %-Wert. Achtung: Nur bei einer Datenserie.
        /// </summary>
        public bool ShowPercent {
            get { return this._showPercent; }
            set {
                // Redraws at once only for the pie style with data present; other styles use the
                // value on the next showData, Currency or resize.
                this._showPercent = value;
                if (this._chartStyle == EnumChartStyles.TorteExplodierenderKreis) {
                    if (null != this._lastDc) {
                        this.showData(this._lastDc);
                        this._hlp.setChartType(this._chartStyle, EnumDiagrammType.Syleno);
                    }
                }
            }
        }

        /// <summary>
        /// Schaltet die Darstellung auf Schwarz/Weiss um.
        /// </summary>
        public bool BlackAndWhite {
            get { return this._blackAndWhite; }
            set {
                this._blackAndWhite = value;
                // Passed to the FillHandler so that later fills use the black-and-white colors.
                this._fHdl.blackAndWhite = this._blackAndWhite;
                // Each color below takes its black-and-white alternative or the stored color, so
                // switching back restores any custom colors.
                this.chart.ChartAreas[0].BackColor = this._blackAndWhite ? this._colorBWAreaBackground : this._colorAreaBackground;
                this.chart.ChartAreas[0].AxisY.MajorGrid.LineColor = this._blackAndWhite ? Color.Black : this._colorAreaLines;
                foreach (Legend legend in this.chart.Legends) {
                    legend.BorderColor = this._blackAndWhite ? Color.Black : this._colorAreaLines;
                }
                this.chart.ChartAreas[0].AxisY.LineColor = this._blackAndWhite ? Color.Black : this._colorAxisLines;
                this.chart.ChartAreas[0].AxisX.LineColor = this._blackAndWhite ? Color.Black : this._colorAxisLines;
                // Only the first legend gets the background color; the loop above sets borders on
                // all of them.
                if (this.chart.Legends.Count > 0) {
                    this.chart.Legends[0].BackColor = this._blackAndWhite ? this._colorBWAreaBackground : this._colorAreaBackground;
                }
                // Redraws so that existing points get colors matching the new mode.
                if (null != this._lastDc) {
                    this.showData(this._lastDc);
                    this._hlp.setChartType(this._chartStyle, EnumDiagrammType.Syleno);
                }
            }
        }

        /// <summary>
        /// Waehrung, die hinter v.a. bei durch Datenanbindung gefuellten Balken angezeigt wird.
        /// </summary>
        public string Currency {
            get { return this._currency; }
            set {
                this._currency = value;
                if (null != this._fHdl) {
                    // Tooltip order: percent first, then a non-EUR currency, else "#VAL{C}"; for
                    // example "chf" upper-cases to "CHF", giving "#VAL{###,###,##0.00} chf", while
                    // "eur" gives "#VAL{C}".
                    this._fHdl.Currency = this._currency;
                    foreach (Series series in this.chart.Series) {
                        if (this._showPercent) {
                            series.ToolTip = "#VAL{P}";
                        }
                        else if (!string.IsNullOrEmpty(this._currency) && !this._currency.ToUpper().Equals("EUR")) {
                            series.ToolTip = "#VAL{###,###,##0.00} " + this._currency;
                        }
                        else {
                            series.ToolTip = "#VAL{C}";
                        }
                    }
                }
                // Runs the AxisYFormat setter again so the Y axis labels show the new currency;
                // skipped for the percent format.
                if (this._axisYFormat == EnumAxisYFormat.Currency) {
                    this.AxisYFormat = EnumAxisYFormat.Currency;
                }
            }
        }

        /// <summary>
        /// Format der Y-Achsenbeschriftung: Currency? -> C0, Percent? -> P
        /// </summary>
        public EnumAxisYFormat AxisYFormat {
            get { return this._axisYFormat; }
            set {
                this._axisYFormat = value;
                // With Currency "USD" the format ends up as "{0:###,###,##0.00} USD"; with null,
                // empty or EUR it stays "C0", the culture's currency without decimals.
                this.chart.ChartAreas[0].AxisY.LabelStyle.Format = this._axisYFormat == EnumAxisYFormat.Currency ? "C0" : "P";
                if (this._axisYFormat == EnumAxisYFormat.Currency) {
                    if (!string.IsNullOrEmpty(this.Currency) && !this._currency.ToUpper().Equals("EUR")) {
                        this.chart.ChartAreas[0].AxisY.LabelStyle.Format = "{0:###,###,##0.00} " + this._currency;
                    }
                }
            }
        }

        /// <summary>
        /// Legt fest, in welchen Abständen die Beschriftungen auf der x-Achse gezeichnet werden.
        /// </summary>
        public int AxisXInterval {
            get { return this._axisXInterval; }
            set {
                this._axisXInterval = value;
                // An interval of 2 draws a label at every second X position.
                this.chart.ChartAreas[0].AxisX.LabelStyle.Interval = (double)this._axisXInterval;
            }
        }

        /// <summary>
        /// Render AxisX label als Custom mit anzugebendem string. 
        /// LabelStyle wird fuer AxisX wird auf false gesetzt, 
        /// Title wird auf AxisXCustomLabel gesetzt.
        /// Wird der String leer uebergeben, ermittelt chart die Labels automatisch aus den DataPoints.
        /// </summary>
        public string AxisXCustomLabel {
            get { return this._axisXCustomLabel; }
            set {
                this._axisXCustomLabel = value;
                // Null and empty both clear the title and turn automatic point labels back on; any
                // other text replaces the X axis labels with a single title.
                if (string.IsNullOrEmpty(this._axisXCustomLabel)) {
                    this.chart.ChartAreas[0].AxisX.Title = "";  /* <<--- wichtig! Sonst wird Custom-Text angezeigt! */
                    this.chart.ChartAreas[0].AxisX.LabelStyle.Enabled = true;
                }
                else {
                    this.chart.ChartAreas[0].AxisX.Title = this._axisXCustomLabel;
                    this.chart.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Ueberschrift, die bei Druck mit Print, PrintWithPreview oder Preview erscheinen soll.
        /// </summary>
        public string ChartTitle4Print { get; set; }

        /// <summary>
        /// Pfad zu Icon, das bei Druck-Vorschau angezeigt wird.
        /// </summary>
        public string PrintPreviewIconFromFile { get; set; }

        /// <summary>
        /// Get/set width of chart (dependes from flowPanel width - margin)
        /// </summary>
        public int ChartWidth {
            get { return this.chart.Width; }
            set {
                // The flag is reset right after the assignment, so only a Resize raised during the
                // assignment sees it.
                this._cameFromSetChartWidth = true;
                this.chart.Width = value;
                this._cameFromSetChartWidth = false;
            }
        }

        /// <summary>
        /// InitializeComponent has to run first because init uses chart, chartPrint and flowPanel.
        /// </summary>
        public UCSylenoChartNew() {
            InitializeComponent();
            this.LostFocus += new EventHandler(this.UCSylenoChartNew_LostFocus);
            this.ControlAdded += new ControlEventHandler(UCSylenoChartNew_ControlAdded);
            this.OnCreateControl();
            this.init();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        override protected void WndProc(ref Message m) {
            // One message raises Enter; a second raises Enter only when WParam has one of two
            // values and focus is not already inside; a third disposes the control unless it is
            // already disposed or being disposed.
            if (m.Msg == 0x0007) {
                this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == 0x0210 && (m.WParam.ToInt32() == 0x0201 || m.WParam.ToInt32() == 0x0204)) {
                if (!this.ContainsFocus) {
                    this.OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == 0x0002 && !IsDisposed && !Disposing) {
                Dispose();
            }
            // Every message is still passed to the base class, including the one that led to
            // Dispose.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Every child control added later is wired to ValidationHandler through
        /// ActiveXControlHelpers.
        /// </summary>
        private void UCSylenoChartNew_ControlAdded(object sender, ControlEventArgs e) {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
        }

        /// <summary>
        /// Nothing happens while focus remains inside; otherwise Leave is raised, and with
        /// CausesValidation, a cancelled Validating puts focus back on the active child, while an
        /// accepted one raises Validated.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e) {
            if (this.ContainsFocus) return;
            this.OnLeave(e);
            if (this.CausesValidation) {
                CancelEventArgs ce = new CancelEventArgs();
                this.OnValidating(ce);
                if (ce.Cancel && this.ActiveControl != null) this.ActiveControl.Focus(); else {
                    this.OnValidated(e);
                }
            }
        }

        /// <summary>
        /// fuegt Testdaten hinzu
        /// </summary>
        public void addTestData() {
            // Errors are passed to ErrorHandler and not rethrown, as in the other public methods.
            try {
                this._fHdl.fillAsInternTest(this.chart);
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// return all availble EnumChartStyles as a string array.
        /// </summary>
        /// <returns>entries in the form name|value</returns>
        public string[] getAvailableChartTypes() {
            // Both arrays come from the same enum in the same order, so index i pairs each name
            // with its value; the int[] cast needs int as the enum's base type.
            string[] names = Enum.GetNames(typeof(EnumChartStyles));
            int[] values = (int[])Enum.GetValues(typeof(EnumChartStyles));

            List<string> list = new List<string>();
            for (int i = 0; i < names.Length; i++) {
                // The two stacked area styles are left out of the list.
                if (values[i] == (int)EnumChartStyles.Flaeche2DGestapelt || values[i] == (int)EnumChartStyles.Flaeche3DGestapelt) {
                    continue;
                }
                // Entries look like "Balken2D|" followed by the numeric value, ready to pass to
                // ChartTypeAsInt.
                list.Add(names[i] + "|" + values[i]);
            }

            return list.ToArray();
        }

        /// <summary>
        /// fuellt Chart mit Daten aus dem Datencontainer.
        /// </summary>
        /// <param name="dc">Datencontainer mit Datenpunkten und Labels.</param>
        public void showData(DataContainerSyleno dc) {
            try {
                // The FillHandler fills the visible chart; the steps below only change how the
                // filled points are shown.
                this._fHdl.fillAsSyleno(this.chart, dc);

                if (this._chartStyle == EnumChartStyles.TorteExplodierenderKreis) {
                    foreach (Series series in this.chart.Series) {
                        series.BackGradientStyle = GradientStyle.None;

                        // In black-and-white mode every pie slice is drawn in the same light gray.
                        if (this._blackAndWhite) {
                            foreach (DataPoint dp in series.Points) {
                                dp.Color = Color.LightGray;
                            }
                        }
                        
                        // Example: points 30 and 10 give a total of 40, so the labels read "A
                        // (75%)" and "B (25%)"; if the total is 0 or less every slice shows 0.
                        if (this._showPercent) {
                            double total = 0;
                            foreach (DataPoint dp in series.Points) {
                                total += dp.YValues[0];
                            }
                            foreach (DataPoint dp in series.Points) {
                                double prozBetrag = total > 0 ? Math.Round((dp.YValues[0] * 100 / total), 2) : 0;
                                dp.Label = dp.AxisLabel + " (" + prozBetrag.ToString() + "%)";
                            }
                        }
                        else {
                            foreach (DataPoint dp in series.Points) {
                                dp.Label = dp.AxisLabel;
                            }
                        }
                        // Sets the label style on the first series, inside the per-series loop, so
                        // Outside or Disabled follows ShowLabels.
                        if (this.chart.Series.Count > 0) {
                            this.chart.Series[0]["PieLabelStyle"] = this._showLabels ? "Outside" : "Disabled";
                        }
                    }
                }

                // Percent tooltips apply to every style, not only the pie style.
                if (this._showPercent) {
                    foreach (Series series in this.chart.Series) {
                        series.ToolTip = "#VAL{P}";
                    }
                }

                // _lastDc is assigned last, so a fill that throws leaves the previous container
                // for redraws.
                this._hlp.refreshLabels(this._showLabels);
                this.doFormatDataPointLabelsAsCurrency();
                this._lastDc = dc;
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Save chart by using a path and filename with given format of EnumImageFormats
        /// </summary>
        /// <param name="filename">Path and filename for image</param>
        /// <param name="imgFormat">Image format</param>
        /// <returns>success of operation (true/false)</returns>
        public bool saveToFile(string filename, EnumImageFormats imgFormat) {
            // Uses 300 DPI in both directions.
            return this.saveToFileWithDPI(filename, imgFormat, 300, 300);
        }

        /// <summary>
        /// Save chart by using a path and filename with given format of EnumImageFormats and DPI
        /// </summary>
        /// <param name="filename">Path and filename for image</param>
        /// <param name="imgFormat">Image format</param>
        /// <param name="dpiX">bitmaps DPI X</param>
        /// <param name="dpiY">bitmaps DPI Y</param>
        /// <returns>success of operation (true/false)</returns>
        public bool saveToFileWithDPI(string filename, EnumImageFormats imgFormat, int dpiX, int dpiY) {
            bool success = true;
            try {
                // Png is the default, used for any EnumImageFormats value not matched below.
                System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Png;
                switch (imgFormat) {
                    case EnumImageFormats.Bmp:
                        format = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case EnumImageFormats.Jpeg:
                        format = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                    case EnumImageFormats.Gif:
                        format = System.Drawing.Imaging.ImageFormat.Gif;
                        break;
                }
                // A null bitmap from the helper makes the method return false; otherwise the
                // bitmap is disposed once saved.
                System.Drawing.Bitmap bmp = this._hlp.createBitmap(this.chart, dpiX, dpiY);
                if (null != bmp) {
                    using (bmp) {
                        bmp.Save(filename, format);
                    }
                }
                else {
                    success = false;
                }
            }
            catch (Exception ex) {
                // Any exception during saving also gives false and is reported to ErrorHandler.
                success = false;
                new ErrorHandler(ex);
            }
            return success;
        }

        /// <summary>
        /// Save chart by useing clipboard.
        /// </summary>
        public void saveToClipboard() {
            try {
                // Renders the visible chart as PNG into memory and puts the resulting bitmap on
                // the clipboard.
                chart.Serializer.Content = SerializationContents.All;
                MemoryStream ms = new MemoryStream();
                chart.SaveImage(ms, System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png);
                Bitmap bitmap = new Bitmap(ms);
                Clipboard.SetDataObject(bitmap);
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Zeigt ein Dialogfeld zum Drucken des Charts an, das PrintDocument wird direkt aufgerufen.
        /// </summary>
        public void printDirect() {
            try {
                // Prints the hidden chartPrint, not the visible chart; false selects printing
                // without preview.
                this._hlp.doPrint(this.chartPrint, this._colorAxisLines, false, this.ChartTitle4Print);
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Zeigt ein Dialogfeld zum Drucken des Charts an, das PrintDocument wird in einer PrintPreview aufgerufen.
        /// </summary>
        public void printWithPreview() {
            try {
                // The preview icon is only loaded when a path is set; a bad path throws and is
                // reported like other errors.
                if (!string.IsNullOrEmpty(this.PrintPreviewIconFromFile)) {
                    this._hlp.PrintPreviewIcon = System.Drawing.Icon.ExtractAssociatedIcon(this.PrintPreviewIconFromFile);
                }
                this._hlp.doPrint(this.chartPrint, this._colorAxisLines, true, this.ChartTitle4Print);
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        private void init() {
            // The helper must exist before initChart, which asks it for the legend.
            this._hlp = new ChartHelper(this.chart);
            this.initChart();
            this.addEventHandler();

            // Initial size only; later resizes go through flowPanel_Resize, which also subtracts
            // the margins.
            this.chart.Width = this.flowPanel.Width;
            this.chart.Height = this.flowPanel.Height;
            this.chart.Invalidate();
        }

        /// <summary>
        /// setzt die Appearance-Eigenschaften des Charts (interner Hintergrund, 
        /// Linien, Beschriftungen etc.) und erstellt die Legende.
        /// </summary>
        private void initChart() {

            try {
                // Removes the designer's legend so only the helper's legend remains; it has the
                // same name "Legend1", which the designer series already point to.
                this.chart.Legends.Clear();

                this.initChartAppearance();

                this._legend = this._hlp.initLegend("Legend1");
                this.chart.Legends.Add(this._legend);

                // The empty string clears any custom properties, and every series starts as a
                // column series.
                string customProps = "";
                
                foreach (Series series in this.chart.Series) {
                    series.ChartType = SeriesChartType.Column;
                    series.BorderWidth = 1;
                    series.CustomProperties = customProps;
                }
            }
            catch (Exception ex) {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Applies the same settings as the color and axis setters, using the current field values.
        /// </summary>
        private void initChartAppearance() {
            this.chart.ChartAreas[0].BackColor = this._colorAreaBackground;

            this.chart.ChartAreas[0].AxisX.MajorGrid.Enabled = false;

            this.chart.ChartAreas[0].AxisY.LineColor = this._colorAxisLines;
            this.chart.ChartAreas[0].AxisX.LineColor = this._colorAxisLines;

            this.chart.ChartAreas[0].AxisY.MajorGrid.LineColor = this._colorAreaLines;
            this.chart.ChartAreas[0].AxisY.LabelStyle.Format = this._axisYFormat == EnumAxisYFormat.Currency ? "C0" : "P";
            if (this._axisYFormat == EnumAxisYFormat.Currency) {
                if (!string.IsNullOrEmpty(this.Currency) && !this._currency.ToUpper().Equals("EUR")) {
                    this.chart.ChartAreas[0].AxisY.LabelStyle.Format = "{0:###,###,##0.00} " + this._currency;
                }
            }
            this.chart.ChartAreas[0].AxisX.LabelStyle.Interval = (double)this._axisXInterval;

            if (string.IsNullOrEmpty(this._axisXCustomLabel)) {
                this.chart.ChartAreas[0].AxisX.Title = "";  /* <<--- wichtig! Sonst wird Custom-Text angezeigt! */
                this.chart.ChartAreas[0].AxisX.LabelStyle.Enabled = true;
            }
            else {
                this.chart.ChartAreas[0].AxisX.Title = this._axisXCustomLabel;
                this.chart.ChartAreas[0].AxisX.LabelStyle.Enabled = false;
            }


        }

        private void addEventHandler() {
            // A new PrintDocument is attached to chartPrint so that its PrintPage event draws that
            // chart.
            this.chartPrint.Printing.PrintDocument = new System.Drawing.Printing.PrintDocument();
            this.chartPrint.Printing.PrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocument_PrintPage);
        }

        /// <summary>
        /// Pie charts are skipped because showData already gives them name or percent labels.
        /// </summary>
        private void doFormatDataPointLabelsAsCurrency() {
            if (this._chartStyle != EnumChartStyles.TorteExplodierenderKreis) {
                foreach (Series series in this.chart.Series) {
                    foreach (DataPoint dp in series.Points) {
                        // With labels on, 1234.5 becomes "1,234.50" in an English culture;
                        // separators follow the current culture, and with labels off the text is
                        // cleared.
                        dp.Label = this._showLabels ? String.Format("{0:###,###,##0.00}", dp.YValues[0]) : "";
                    }
                }
            }
        }

        private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
            // Draws chartPrint into the page's margin rectangle.
            this.chartPrint.Printing.PrintPaint(e.Graphics, e.MarginBounds);
        }

        private void UCSylenoChartNew_LostFocus(object sender, EventArgs e) {
            // Lost focus is handed to ActiveXControlHelpers.HandleFocus.
            ActiveXControlHelpers.HandleFocus(this);
        }

        private void flowPanel_Resize(object sender, EventArgs e) {
            if (!this._cameFromSetChartWidth) {
                // With a 626x400 panel and the default margin of 3 on each side, the chart gets
                // 620 wide and 400 - 6 - 30 = 364 high.
                this.chart.Width = flowPanel.Width - this.chart.Margin.Horizontal;
                this.chart.Height = flowPanel.Height - this.chart.Margin.Vertical - 30;
            }
            // Tooltips are reset on each resize with the same priority as in the Currency setter:
            // percent, then a non-EUR currency, then "#VAL{C}".
            foreach (Series series in this.chart.Series) {
                if (!this._showPercent) {
                    series.ToolTip = "#VAL{C}";
                    if (!string.IsNullOrEmpty(this.Currency) && !this._currency.ToUpper().Equals("EUR")) {
                        series.ToolTip = "#VAL{###,###,##0.00} " + this._currency;
                    }
                }
                else {
                    series.ToolTip = "#VAL{P}";
                }
            }
        }
    }
}
