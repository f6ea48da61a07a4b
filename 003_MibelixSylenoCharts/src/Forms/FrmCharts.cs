/*
 * Shows the yearly results of a financing calculation as charts in one form. Callers add data
 * containers (addDataContainer, addDataContainerZusatzInfos) and set flags such as Eigennutzung,
 * the ShowNoModul flags and Currency before ShowDialog; FrmCharts_Load then removes entries
 * without data and selects the first chart. Every selection runs through showData, which fills
 * series via FillHandler, applies a style via ChartHelper and sizes the chart for scrolling. The
 * fields _diaType, _chartStyle and _ID are the shared state that all redraws read. The public
 * *FromRemote methods and saveChartToFile render the same chart without the dialog, for image
 * export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Controls;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Properties;

namespace Mibelix.Syleno.Charts.Forms
{
  public class FrmCharts : Form
  {

    private const string _EMPTY1 = "empty1";
    private const string _EMPTY2 = "empty2";
    /// <summary>
    /// Marker text for the per-year info labels; chart_GetToolTipText recognises these labels by
    /// comparing against it, so it must match what createZusatzInfo writes.
    /// </summary>
    private const string _HITTESTVALUE = "[info]";
    /// <summary>
    /// Used twice: as the series-times-points count above which handleScroll enlarges the chart,
    /// and as a pixel offset (scaled by dpi) in doClipping.
    /// </summary>
    private const int _SCROLL_THRESHOLD = 30;

    /// <summary>
    /// Current diagram and style; every redraw reads these. setDiatype4ModulB temporarily overrides
    /// _chartStyle, and showData restores it afterwards.
    /// </summary>
    private EnumDiagrammType _diaType = EnumDiagrammType.BruttoBelastung;
    private EnumChartStyles _chartStyle = EnumChartStyles.Saeule2D;
    private Color _colorAreaLines = Color.FromArgb(227, 216, 192);
    private Color _colorAxisLines = Color.FromArgb(125, 94, 31);
    private Color _colorHitTest = Color.Blue;
    private SeriesHandler _seriesHandler = new SeriesHandler();
    private Random _randomizer = new Random();
    /// <summary>
    /// Last known form width; FrmCharts_SizeChanged divides by it to scale the button widths, so it
    /// must be set before the first resize (init does this).
    /// </summary>
    private int _formerFormWidth = 0;
    private Color _colorAreaBackground = Color.FromArgb(247, 239, 224);
    private Color _colorBWAreaBackground = Color.White;
    private Color _colorBWS1GradientFirst = Color.FromArgb(255, 255, 255);
    /// <summary>
    /// Cached axis custom labels for the per-year info; they are built once and re-added after
    /// every refill, because refreshSeries removes them first.
    /// </summary>
    private List<CustomLabel> _lstCustomLabels = new List<CustomLabel>();
    /// <summary>
    /// Chart size fitted to the panel, set by resizeChart; handleScroll starts from it each time so
    /// enlargements don't add up.
    /// </summary>
    private Size _initialChartSize = Size.Empty;
    private Pen _penBorder = new Pen(Color.FromArgb(140, 116, 100));
    /// <summary>
    /// End-marker pens for the ModulBRestschuldZibi chart, chosen by getFittingPen: colour or
    /// black, 2 px in the dialog, 6 px when rendered from remote.
    /// </summary>
    private Pen _penEndeZibi = new Pen(Color.Orange, 2f);
    private Pen _penEndeZibiBw = new Pen(Color.Black, 2f);
    private Pen _penEndeZibiFromRemote = new Pen(Color.Orange, 6f);
    private Pen _penEndeZibiBwFromRemote = new Pen(Color.Black, 6f);
    private bool _blackAndWhite = false;
    /// <summary>
    /// Holds all data containers by diagram type; Fremdmittel types may occur several times and are
    /// told apart by ID.
    /// </summary>
    private DataContainerCollection _dcCollection = new DataContainerCollection();
    private DataContainerZusatzinfos _dcZusatzInfos = null;
    private FillHandler _fillHdl = new FillHandler();
    /// <summary>
    /// ID of the selected Fremdmittel or FremdmittelRiester container; refreshSeries passes it with
    /// the type to pick the right one of several.
    /// </summary>
    private Guid _ID = Guid.Empty;
    private bool _isEigennutzung = false;
    /// <summary>
    /// Module-lock flags: a true value marks matching entries through refreshCtlLabels, and
    /// selecting such an entry shows a notice instead of a chart.
    /// </summary>
    private bool _showNoModulB = false;
    private bool _showNoModulV = false;
    private bool _showNoModulZ = false;
    private bool _withoutFirstYear = false;
    private bool _showLabels = true;
    /// <summary>
    /// True only while createBausteineAsClippingFromRemote runs showData, so that fillAsMBBausteine
    /// receives the clipping data.
    /// </summary>
    private bool _cameFromClipping = false;
    /// <summary>
    /// Once set by a *FromRemote call it stays true, and getFittingPen then uses the thicker pens.
    /// </summary>
    private bool _cameFromRemote = false;
    private Fremdmittelbausteine4Clipping _fbClipping = null;
    private ChartHelper _hlp = null;
    /// <summary>
    /// Legends stored by createBausteineAsClippingFromRemote and put back by restoreLegends; null
    /// means nothing is stored.
    /// </summary>
    private Legend[] _legends = null;
    /// <summary>
    /// End year and month copied from the ModulBRestschuldZibi container in refreshSeries;
    /// chart_PostPaint draws the marker only while the year is above 0.
    /// </summary>
    private int _endeZibiJahr = 0;
    private int _endeZibiMonat = 0;
    private string _currency = null;

    public FrmCharts()
    {
      // Designer controls must exist before init, which fills and wires them.
      InitializeComponent();
      init();
    }

#region Properties

		/// <summary>
		/// fillDiaKombi is called only from this setter within the class, so the Kombinationen tab
		/// gets its entries when Eigennutzung is set; the value decides whether the owner-occupier
		/// or the rental ModulB entries are added.
		/// </summary>
		public bool Eigennutzung
		{
			get { return _isEigennutzung; }
			set
			{
				_isEigennutzung = value;
				fillDiaKombi();
				// New Kombi items come without module marking, so if any lock is active the
				// marking is applied again.
				if ((_showNoModulB || _showNoModulV || _showNoModulZ)) { refreshCtlLabels(); }
			}
		}

		public bool ShowNoModulB
		{
			get { return _showNoModulB; }
			// Setting false only stores the flag; items already marked by refreshCtlLabels stay
			// marked. The same holds for the Z and V flags below.
			set
			{
				_showNoModulB = value; 
				if (_showNoModulB) {refreshCtlLabels();}
			}
		}

    public bool ShowNoModulZ
    {
      get { return _showNoModulZ; }
      set
      {
        _showNoModulZ = value;
        if (_showNoModulZ) { refreshCtlLabels(); }
      }
    }

		public bool ShowNoModulV
		{
			get { return _showNoModulV; }
			set
			{
				_showNoModulV = value;
        if (_showNoModulV) { refreshCtlLabels(); }
			}
		}

		public bool OnlyBlackAndWhite
    {
      get { return _blackAndWhite; }
      set { _blackAndWhite = value; }
    }

    public bool ShowValuesInGraph
    {
      get { return _showLabels; }
      set { _showLabels = value; }
    }

    public bool WithoutFirstYear
    {
      get { return _withoutFirstYear; }
      set { _withoutFirstYear = value; }
    }

    public bool IsDemo
    {
      get { return _isDemo; }
      set { _isDemo = value; }
    }

    /// <summary>
    /// Besides storing the value, it passes it to the FillHandler and rewrites the tooltip of every
    /// existing series. Non-EUR codes get a plain number with two decimals followed by the code;
    /// empty, null or EUR use the "C" format of the current culture through the chart's #VAL
    /// keyword.
    /// </summary>
    public string Currency
    {
      get { return _currency; }
      set 
      { 
        _currency = value;
        if (null != _fillHdl)
        {
          _fillHdl.Currency = _currency;
          foreach (var series in chart.Series)
          {
            if (!string.IsNullOrEmpty(_currency) && !_currency.ToUpper().Equals("EUR"))
            {
              series.ToolTip = "#VAL{###,###,##0.00} " + _currency;
            }
            else
            {
              series.ToolTip = "#VAL{C}";
            }
          }
        }
      }
    }

#endregion

#region Init-Controls

    /// <summary>
    /// Order matters: handlers are wired before the flows are filled, _hlp must exist before
    /// initChart uses it, and the PostPaint handler is attached last.
    /// </summary>
    private void init()
    {
			Icon = Resources.pie_chart;
      _formerFormWidth = Width;
      addEventHandler();
      _hlp = new ChartHelper(chart);
      fillDiaEinzel();
      fillDiaFremdmittel();
      fillDiaRiester();
      fillDiaVarianten();
      fillDiaKaufenMieten();
      fillDiaImmoGeld();
      fillStyleSaule();
      fillStyleBalken();
      fillStyleLinien();
      fillStyleFlaeche();
      initChart();
      chart.PostPaint += new EventHandler<ChartPaintEventArgs>(chart_PostPaint);
    }

    /// <summary>
    /// Replaces the designer legend with the one the helper builds, so refreshSeries can later
    /// treat Legends[0] as the main legend.
    /// </summary>
    private void initChart()
    {
      chart.Legends.Clear();
      initChartAppearance();
      chart.Legends.Add(_hlp.initLegend("Legende"));
    }

    /// <summary>
    /// Each entry is a LabelItem tied to a diagram type; AllAdded is called once after the last
    /// Add. The other fill methods follow the same pattern.
    /// </summary>
    private void fillDiaEinzel()
    {
      CtlFlow ctlFlowDia = ctlFlowDiaEinzel;
      int labelWidth = 100;
      // fill
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Nettobelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.BruttoBelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Gesamtausgaben, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Gesamttilgung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Gesamtzinsen, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Restschuld, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Objektwert, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Nettoeinkommen, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Abschreibung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Steuervorteil, labelWidth, ctlFlowDia));
      // refresh
      ctlFlowDia.AllAdded();
    }


    /// <summary>
    /// The last entries depend on _isEigennutzung: owner-occupied adds ModulBRestschuld, otherwise
    /// the property-value and income/expense variants are added; ModulBRestschuldZibi is added in
    /// both cases.
    /// </summary>
    private void fillDiaKombi()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaKombi;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.BruttoBelastung2Nettobelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Gesamtbelastung2Zins2Tilgung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Nettoeinkommen2Nettobelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.Nettoeinkommen2Bruttobelastung, labelWidth, ctlFlowDia));
      if (_isEigennutzung)
      {
				ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRestschuld, labelWidth, ctlFlowDia));
        ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRestschuldZibi, labelWidth, ctlFlowDia));
      }
      else
      {
        ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRestschuld2Immowert, labelWidth, ctlFlowDia));
        ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRestschuldZibi, labelWidth, ctlFlowDia));
        ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBAusgaben2Einnahmen, labelWidth, ctlFlowDia));
      }
      // refresh
      ctlFlowDia.AllAdded();
    }

    /// <summary>
    /// Adds one entry per Fremdmittel container and stamps it with the container's ID, so that
    /// selecting it sets _ID and refreshSeries finds that exact container.
    /// </summary>
    private void fillDiaFremdmittel(DataContainerFremdmittel dc)
    {
      int labelWidth = 250;
      CtlFlow ctlFlowDia = ctlFlowDiaFremd;
      LabelItem l = new LabelItem(EnumDiagrammType.Fremdmittel, labelWidth, ctlFlowDia, dc.Fremdmittel);
      // ID vergeben
      l.ID = dc.ID;
      ctlFlowDia.Add(l);
    }

    private void fillDiaFremdmittelRiester(DataContainerFremdmittelRiester dc)
    {
      int labelWidth = 250;
      CtlFlow ctlFlowDia = ctlFlowDiaRiester;
      LabelItem l = new LabelItem(EnumDiagrammType.FremdmittelRiester, labelWidth, ctlFlowDia, dc.Fremdmittel);
      // ID vergeben
      l.ID = dc.ID;
      ctlFlowDia.Add(l);
    }

    /// <summary>
    /// Puts the fixed ModulBFinanzierungsbausteine entry on the Fremdmittel tab; the per-container
    /// entries are appended later by addDataContainer.
    /// </summary>
    private void fillDiaFremdmittel()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaFremd;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBFinanzierungsbausteine, labelWidth, ctlFlowDia));
    }

    private void fillDiaRiester()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaRiester;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRiester2Zins2Tilgung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRiester2Gesamtbelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether, labelWidth, ctlFlowDia));
      // This entry is 50 wider (200) than its neighbours.
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung, labelWidth + 50, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBRiesterLaufzeit, labelWidth, ctlFlowDia));
      ctlFlowDia.AllAdded();
    }

    private void fillDiaVarianten()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaVarianten;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBVVBarwerte, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBVVNettobelastung, labelWidth, ctlFlowDia));
      ctlFlowDia.AllAdded();
    }

    private void fillDiaKaufenMieten()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaKaufenMieten;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBKMZuwachs, labelWidth, ctlFlowDia));
      ctlFlowDia.AllAdded();
    }

    private void fillDiaImmoGeld()
    {
      int labelWidth = 150;
      CtlFlow ctlFlowDia = ctlFlowDiaImmoGeld;
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen, labelWidth, ctlFlowDia));
      ctlFlowDia.Add(new LabelItem(EnumDiagrammType.ModulBIGZuwachs, labelWidth, ctlFlowDia));
      ctlFlowDia.AllAdded();
    }
    private void fillStyleSaule()
    {
      int labelWidth = 100;
      CtlFlow ctlFlow = ctlFlowStyleSaeule;
      // fill
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule2D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule2DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule2DZylinder, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule2DZylinderGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule3D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule3DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule3DZylinder, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Saeule3DZylinderGestapelt, labelWidth, ctlFlow));
      // refresh
      ctlFlow.AllAdded();
    }

    private void fillStyleBalken()
    {
      int labelWidth = 100;
      CtlFlow ctlFlow = ctlFlowStyleBalken;
      // fill
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken2D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken2DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken2DZylinder, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken2DZylinderGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken3D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken3DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken3DZylinder, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Balken3DZylinderGestapelt, labelWidth, ctlFlow));
      // refresh
      ctlFlow.AllAdded();
    }

    private void fillStyleLinien()
    {
      int labelWidth = 100;
      CtlFlow ctlFlow = ctlFlowStyleLinien;
      // fill
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie2D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie2DWelle, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie2DTreppe, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie3D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie3DWelle, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Linie3DTreppe, labelWidth, ctlFlow));
      // refresh
      ctlFlow.AllAdded();
    }

    private void fillStyleFlaeche()
    {
      int labelWidth = 100;
      CtlFlow ctlFlow = ctlFlowStyleFlaeche;
      // fill
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche2D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche2DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche2DWelle, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche3D, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche3DGestapelt, labelWidth, ctlFlow));
      ctlFlow.Add(new LabelItem(EnumChartStyles.Flaeche3DWelle, labelWidth, ctlFlow));
      // refresh
      ctlFlow.AllAdded();
    }

    /// <summary>
    /// Every diagram flow shares one selection handler and every style flow shares another; the
    /// hidden chartPrint gets its own PrintDocument here, so printing goes through
    /// PrintDocument_PrintPage.
    /// </summary>
    private void addEventHandler()
    {
      tabDia.SelectedIndexChanged += new EventHandler(tabDia_SelectedIndexChanged);
      ctlFlowDiaEinzel.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
      ctlFlowDiaKombi.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
		  ctlFlowDiaFremd.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
		  ctlFlowDiaVarianten.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
		  ctlFlowDiaRiester.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
		  ctlFlowDiaKaufenMieten.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
		  ctlFlowDiaImmoGeld.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowDia_selectionChanged);
      ctlFlowStyleSaeule.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowStyle_selectionChanged);
      ctlFlowStyleBalken.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowStyle_selectionChanged);
      ctlFlowStyleLinien.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowStyle_selectionChanged);
      ctlFlowStyleFlaeche.selectionChanged += new CtlFlow.SelectionChangedEventHandler(ctlFlowStyle_selectionChanged);
      chart.GetToolTipText += new EventHandler<ToolTipEventArgs>(chart_GetToolTipText);
      chartPrint.Printing.PrintDocument = new PrintDocument();
      chartPrint.Printing.PrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintDocument_PrintPage);
      SizeChanged += new EventHandler(FrmCharts_SizeChanged);
    }

    private void initChartAppearance()
    {
      chart.ChartAreas[0].BackColor = _colorAreaBackground;
      chart.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
      chart.ChartAreas[0].AxisY.LineColor = _colorAxisLines;
      chart.ChartAreas[0].AxisX.LineColor = _colorAxisLines;
      chart.ChartAreas[0].AxisY.MajorGrid.LineColor = _colorAreaLines;
      // Interval 1 gives one X label per year, which is what the info labels, spanning year ±0.5,
      // line up with.
      chart.ChartAreas[0].AxisX.Interval = 1;
      // "C0" is the current culture's currency format with no decimals; showData overwrites it for
      // each chart.
      chart.ChartAreas[0].AxisY.LabelStyle.Format = "C0";
    }

#endregion

#region Handle ChartStyles
    
    // dient gleichermaßen als zuweisung als auch zur ermittlung des richtigen Charttypen
    private void setDiatype4ModulB(ref EnumChartStyles _formerChartStyle)
    {
      if (_diaType.ToString().ToLower().StartsWith("modulb"))
      {
        _formerChartStyle = _chartStyle;
        switch (_diaType)
        {
          case EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether:
          case EnumDiagrammType.ModulBFinanzierungsbausteine:
            _chartStyle = EnumChartStyles.TorteExplodierenderKreis;
            break;
          case EnumDiagrammType.ModulBRestschuld:
            _chartStyle = EnumChartStyles.Linie2DWelle;
            break;
          case EnumDiagrammType.ModulBRiester2Zins2Tilgung:
          case EnumDiagrammType.ModulBRiester2Gesamtbelastung:
          case EnumDiagrammType.ModulBAusgaben2Einnahmen:
            _chartStyle = EnumChartStyles.Saeule2DGestapelt;
            break;
          case EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung:
            break;
          case EnumDiagrammType.ModulBKMZuwachs:
          case EnumDiagrammType.ModulBIGZuwachs:
            _chartStyle = EnumChartStyles.Flaeche2D;
            break;
          case EnumDiagrammType.ModulBVVNettobelastung:
            _chartStyle = EnumChartStyles.Linie2D;
            break;
          case EnumDiagrammType.ModulBRiesterLaufzeit:
            _chartStyle = EnumChartStyles.Flaeche2D;
            break;
          case EnumDiagrammType.ModulBRestschuldZibi:
            _chartStyle = EnumChartStyles.Flaeche2D;
            break;
          default:
            _chartStyle = EnumChartStyles.Saeule2D;
            break;
        }
      }
    }

    /// <summary>
    /// The legend is hidden only for ModulBRiester2GesamtaufwandAltogether, which setDiatype4ModulB
    /// draws as an exploded pie.
    /// </summary>
    private void showLegend()
    {
      if (chart.Legends.Count > 0)
      {
				chart.Legends[0].Enabled = _diaType != EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether;
      }
    }

    /// <summary>
    /// Central redraw: picks the style, formats the Y axis, refills the series, applies the style,
    /// then labels, legend, stacked-style visibility and size. Series must be filled before
    /// setChartType and checkStackedStyles, because both work on the current series.
    /// </summary>
    private void showData()
    {
      EnumChartStyles _formerChartStyle = EnumChartStyles.Nothing;
      // neuer Dia-Typ
      setDiatype4ModulB(ref _formerChartStyle);
      resetLegendsCustomItems();
      bool isPercent = false;
      // Only the two Zuwachs charts can hold percent data; for these the container's DataType
      // decides the axis format.
      if (_diaType == EnumDiagrammType.ModulBKMZuwachs)
      {
        isPercent = ((DataContainerMBKMZuwachs)_dcCollection.get(_diaType)).DataType == EnumDataType.Percent;
      }
      else if (_diaType == EnumDiagrammType.ModulBIGZuwachs)
      {
        isPercent = ((DataContainerMBIGZuwachs)_dcCollection.get(_diaType)).DataType == EnumDataType.Percent;
      }
			//%
			if ((_diaType == EnumDiagrammType.ModulBKMZuwachs || _diaType == EnumDiagrammType.ModulBIGZuwachs) && isPercent)
      {
        // The percent sign is quoted, so it is a literal and the values aren't multiplied by 100:
        // 12 shows as "12 %".
        chart.ChartAreas[0].AxisY.LabelStyle.Format = "# '%'";
      }
      else
      {
        if (!string.IsNullOrEmpty(Currency) && !Currency.ToUpper().Equals("EUR"))
        {
          // Non-EUR currencies get a grouped whole number with the code appended, for example
          // 150000 with "CHF" gives "150,000 CHF" in an English culture.
          chart.ChartAreas[0].AxisY.LabelStyle.Format = "###,###,##0 '" + Currency + "'";
        }
        else
        {
          chart.ChartAreas[0].AxisY.LabelStyle.Format = "C0";
        }
      }
			refreshSeries();
			// For the listed types setChartType is skipped and only 3D is switched off, so the
			// user's style doesn't reach those charts. Intern_Test always takes the setChartType
			// path.
			if ((_diaType != EnumDiagrammType.ModulBAusgaben2Einnahmen && _diaType != EnumDiagrammType.ModulBRestschuld2Immowert && _diaType != EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen && _diaType != EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen && _diaType != EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung && _diaType != EnumDiagrammType.ModulBRiesterLaufzeit && _diaType != EnumDiagrammType.FremdmittelRiester) || _diaType == EnumDiagrammType.Intern_Test)
			{
				setChartType();
			}
			else
			{
				_hlp.set3D(false);
			}
			_hlp.refreshLabels(_showLabels);
			showLegend();
      checkStackedStyles();
      // Barwerte charts mix types: series whose name begins with FillHandler.NETTO_BARWERT become
      // 3-wide lines and all others areas, overriding the style just applied.
      if (_diaType == EnumDiagrammType.ModulBVVBarwerte)
      {
        foreach (Series s in chart.Series)
        {
          if (s.Name.StartsWith(FillHandler.NETTO_BARWERT))
          {
            s.ChartType = SeriesChartType.Line;
            s.BorderWidth = 3;
          }
          else
          {
            s.ChartType = SeriesChartType.Area;
          }
        }
      }
      resizeChart();
      // Restores the user's style after a ModulB chart forced its own, so the next ordinary chart
      // uses the user's choice again.
      if (_formerChartStyle != EnumChartStyles.Nothing)
      {
        _chartStyle = _formerChartStyle;
      }
    }

    /// <summary>
    /// Stacked styles only make sense with two or more series, so their entries are hidden for
    /// single-series charts. The line styles have no stacked variant.
    /// </summary>
    private void checkStackedStyles()
    {
      bool enab = chart.Series.Count > 1;
      ctlFlowStyleSaeule.getControl(EnumChartStyles.Saeule2DGestapelt).Visible = enab;
      ctlFlowStyleSaeule.getControl(EnumChartStyles.Saeule2DZylinderGestapelt).Visible = enab;
      ctlFlowStyleSaeule.getControl(EnumChartStyles.Saeule3DGestapelt).Visible = enab;
      ctlFlowStyleSaeule.getControl(EnumChartStyles.Saeule3DZylinderGestapelt).Visible = enab;
      ctlFlowStyleBalken.getControl(EnumChartStyles.Balken2DGestapelt).Visible = enab;
      ctlFlowStyleBalken.getControl(EnumChartStyles.Balken2DZylinderGestapelt).Visible = enab;
      ctlFlowStyleBalken.getControl(EnumChartStyles.Balken3DGestapelt).Visible = enab;
      ctlFlowStyleBalken.getControl(EnumChartStyles.Balken3DZylinderGestapelt).Visible = enab;
      ctlFlowStyleFlaeche.getControl(EnumChartStyles.Flaeche2DGestapelt).Visible = enab;
      ctlFlowStyleFlaeche.getControl(EnumChartStyles.Flaeche3DGestapelt).Visible = enab;
    }

    private void addAllZusatzInfos(Chart myChart)
    {
      foreach (var c in _lstCustomLabels)
      {
        myChart.ChartAreas[0].AxisX.CustomLabels.Add(c);
      }
    }

    /// <summary>
    /// Sorts the info list in place and appends one label per entry to the cache; the cache is not
    /// cleared first.
    /// </summary>
    private void initAllZusatzInfos()
    {
      if (null != _dcZusatzInfos)
      {
        _dcZusatzInfos.getList().Sort();
        for (int i = 0; i < _dcZusatzInfos.getList().Count; i++)
        {
          DataItemYearZusatzinfos c = _dcZusatzInfos.getList()[i];
          _lstCustomLabels.Add(createZusatzInfo(c.Year, c.getText(), chart));
        }
      }
    }

    /// <summary>
    /// The label spans year-0.5 to year+0.5, so it sits centred under that year's point: year 5
    /// covers 4.5 to 5.5. RowIndex 1 places it in the second label row under the normal year
    /// labels. The tooltip text is kept in Tag, for example "Jahr 5", two line breaks, then the
    /// info text.
    /// </summary>
    private CustomLabel createZusatzInfo(int year, string value, Chart myChart)
    {
      CustomLabel _customLabel = new CustomLabel();
      _customLabel.Tag = "Jahr " + year.ToString() + "\n\n" + value;
      _customLabel.FromPosition = year - .5;
      _customLabel.ToPosition = year + .5;
      _customLabel.RowIndex = 1;

      _customLabel.Text = _HITTESTVALUE;
      _customLabel.ForeColor = _colorHitTest;

      _customLabel.LabelMark = LabelMarkStyle.None;

      return _customLabel;
    }

    /// <summary>
    /// Walks every diagram tab, assuming each page holds CtlFlows whose first child contains
    /// LabelItems tagged with an EnumDiagrammType. A B lock marks every type starting with
    /// "modulb", which already covers the V ("modulbvv") and Z ("modulbkm", "modulbig") types, so
    /// the V and Z checks run only without a B lock and match by flow name.
    /// </summary>
    private void refreshCtlLabels()
    {
			foreach (TabPage tp in tabDia.TabPages)
			{
				foreach (CtlFlow ctl in tp.Controls)
				{
					foreach (LabelItem item in ctl.Controls[0].Controls)
					{
						if (_showNoModulB)
						{
							if (((EnumDiagrammType)item.Tag).ToString().ToLower().StartsWith("modulb") || ctl.Name.Equals("ctlFlowDiaEigenVerm"))
							{
								item.setShowNoModul();
							}
						}
						else
						{
							if (_showNoModulV)
							{
								if (ctl.Name.Equals("ctlFlowDiaVarianten"))
								{
									item.setShowNoModul();
								}
							}
              if (_showNoModulZ)
							{
                if (ctl.Name.Equals("ctlFlowDiaKaufenMieten") || ctl.Name.Equals("ctlFlowDiaImmoGeld"))
                {
									item.setShowNoModul();
                }
              }
            }
          }
        }
      }
    }
#endregion

#region ChartStyle

    /// <summary>
    /// Shows a wait cursor while the helper applies the style to the series.
    /// </summary>
    private void setChartType()
    {
      Cursor = Cursors.WaitCursor;
      _hlp.setChartType(_chartStyle, _diaType);
      Cursor = Cursors.Default;
    }

#endregion

#region Handle Charts

    /// <summary>
    /// Keeps only the first legend, so legends added during an earlier fill don't pile up, and
    /// clears the info labels before refilling. Each case casts the container for _diaType to its
    /// matching type. The year-based charts re-add the info labels; pie, Varianten, KaufenMieten,
    /// ImmoGeld and Bausteine charts don't.
    /// </summary>
    private void refreshSeries()
    {
			if (chart.Legends.Count > 1)
			{
				Legend legend1 = chart.Legends[0];
				chart.Legends.Clear();
				chart.Legends.Add(legend1);
			}
			_hlp.removeAllZusatzInfos(chart);

      switch (_diaType)
      {
        case EnumDiagrammType.BruttoBelastung:
          _fillHdl.fillAsBruttobelastung(chart, (DataContainerBruttobelastung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Nettobelastung:
          _fillHdl.fillAsNettobelastung(chart, (DataContainerNettobelastung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Nettoeinkommen:
          _fillHdl.fillAsNettoeinkommen(chart, (DataContainerNettoeinkommen)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Steuervorteil:
          _fillHdl.fillAsSteuervorteil(chart, (DataContainerSteuervorteil)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Abschreibung:
          _fillHdl.fillAsAbschreibung(chart, (DataContainerAbschreibung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Gesamtzinsen:
          _fillHdl.fillAsGesamtzinsen(chart, (DataContainerGesamtzinsen)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Gesamttilgung:
          _fillHdl.fillAsGesamttilgung(chart, (DataContainerGesamttilgung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Gesamtausgaben:
          _fillHdl.fillAsGesamtausgaben(chart, (DataContainerGesamtausgaben)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Restschuld:
          _fillHdl.fillAsRestschuld(chart, (DataContainerRestschuld)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Objektwert:
          _fillHdl.fillAsObjektwert(chart, (DataContainerObjektwert)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.BruttoBelastung2Nettobelastung:
          _fillHdl.fillAsBruttoNetto(chart, (DataContainerBruttoNetto)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Nettoeinkommen2Bruttobelastung:
          _fillHdl.fillAsNettoBrutto(chart, (DataContainerNettoBrutto)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Nettoeinkommen2Nettobelastung:
          _fillHdl.fillAsNettoNetto(chart, (DataContainerNettoNetto)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung:
          _fillHdl.fillAsNettoBruttoNetto(chart, (DataContainerNettoBruttoNetto)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
        case EnumDiagrammType.Gesamtbelastung2Zins2Tilgung:
          _fillHdl.fillAsGesamtZinsTilgung(chart, (DataContainerGesamtZinsTilgung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBFinanzierungsbausteine:
					_fillHdl.fillAsMBBausteine(chart, (DataContainerMBBausteine)_dcCollection.get(_diaType), _cameFromClipping, _fbClipping);
					break;
				case EnumDiagrammType.Fremdmittel:
          _fillHdl.fillAsFremdmittel(chart, (DataContainerFremdmittel)_dcCollection.get(_diaType,_ID));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.FremdmittelRiester:
          _fillHdl.fillAsFremdmittelRiester(chart, (DataContainerFremdmittelRiester)_dcCollection.get(_diaType, _ID));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand:
          _fillHdl.fillAsMBVVObjektNetto(chart, (DataContainerMBVVObjektNetto)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBVVBarwerte:
          _fillHdl.fillAsMBVVBarwerte(chart, (DataContainerMBVVBarwerte)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen:
          _fillHdl.fillAsMBVVObjektAusEin(chart, (DataContainerMBVVObjektAusEin)_dcCollection.get(_diaType));
          break;
        case EnumDiagrammType.ModulBRestschuld:
          _fillHdl.fillAsMBRestschuld(chart, (DataContainerMBRestschuld)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBRiester2Zins2Tilgung:
					_fillHdl.fillAsMBRiesterZinsTilgung(chart, (DataContainerMBRiesterZinsTilgung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBRiester2Gesamtbelastung:
					_fillHdl.fillAsMBRiesterGesamt(chart, (DataContainerMBRiesterGesamt)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether:
					_fillHdl.fillAsMBRiesterAufwand(chart, (DataContainerMBRiesterAufwand)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung:
					_fillHdl.fillAsMBRiesterZinsTilgungGesamtbelastung(chart, (DataContainerMBRiesterZinsTilgungGesamtbelastung)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBRiesterLaufzeit:
					_fillHdl.fillAsMBRiesterLaufzeit(chart, (DataContainerMBRiesterLaufzeit)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBAusgaben2Einnahmen:
					_fillHdl.fillAsMBAusEin(chart, (DataContainerMBAusEin)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBRestschuld2Immowert:
					_fillHdl.fillAsMBRestschuldImmo(chart, (DataContainerMBRestschuldImmo)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen:
					_fillHdl.fillAsMBKMImmoKap(chart, (DataContainerMBKMImmoKap)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBKMZuwachs:
					_fillHdl.fillAsMBKMZuwachs(chart, (DataContainerMBKMZuwachs)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen:
					_fillHdl.fillAsMBIGImmoKap(chart, (DataContainerMBIGImmoKap)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBIGZuwachs:
					_fillHdl.fillAsMBIGZuwachs(chart, (DataContainerMBIGZuwachs)_dcCollection.get(_diaType));
          break;
				case EnumDiagrammType.ModulBRestschuldZibi:
          // The end date is stored before filling, because chart_PostPaint reads these fields on
          // every repaint to draw the marker.
          _endeZibiJahr = ((DataContainerMBRestschuldZibi)_dcCollection.get(_diaType)).EndeZibiJahr;
          _endeZibiMonat = ((DataContainerMBRestschuldZibi)_dcCollection.get(_diaType)).EndeZibiMonat;
          _fillHdl.fillAsRestschuldZibi(chart, (DataContainerMBRestschuldZibi)_dcCollection.get(_diaType));
          addAllZusatzInfos(chart);
          break;
				case EnumDiagrammType.ModulBVVNettobelastung:
          _fillHdl.fillAsMBVVNettobelastung(chart, (DataContainerMBVVNettobelastung)_dcCollection.get(_diaType));
          break;
        case EnumDiagrammType.Intern_Test:
          _fillHdl.fillAsInternTest(chart);
          break;
      }
    }

    /// <summary>
    /// Replaces every point's X value with a blank string and keeps the first Y value.
    /// </summary>
    private void resetXValues()
    {
      foreach (var s in chart.Series)
      {
        foreach (var point in s.Points)
        {
          point.SetValueXY(" ",point.YValues[0]);
        }
      }
    }

    /// <summary>
    /// If series × points is above 30, the excess is turned into extra size at 20 px each, for
    /// flowPanel (AutoScroll) to scroll through. Example: 3 series × 12 years = 36, excess 6,
    /// giving 120 px more width. Bar ("balken") charts run sideways and grow in height instead, and
    /// the other side shrinks by 20 to leave room for the scroll bar.
    /// </summary>
    private void handleScroll()
    {
      int scrollWidth = 20;
      // reset
      chart.Size = _initialChartSize;
      int serienCount = chart.Series.Count;
      int pointCount = 0;
      foreach (var series in chart.Series) { pointCount = Math.Max(series.Points.Count, pointCount); }
      int countSum = serienCount * pointCount;

			if (countSum > _SCROLL_THRESHOLD)
      {
        countSum = countSum - _SCROLL_THRESHOLD;

        if (_chartStyle.ToString().ToLower().StartsWith("balken"))
        {
          chart.Height += countSum * 20; // Height is already set to the exact chart size
          chart.Width -= scrollWidth; // decrease Width
        }
        else
        {
          chart.Width += countSum * 20; // Width is already set to the exact chart size
          chart.Height -= scrollWidth; // decrease Height
        }
      }
      chart.Invalidate();
    }

    /// <summary>
    /// Renders the current chart to a file and returns false if no bitmap came back or an exception
    /// occurred; exceptions are passed to ErrorHandler. The given size is applied only without
    /// clipping and when both values are above 0. Any format other than Bmp, Jpeg or Gif is saved
    /// as PNG.
    /// </summary>
    public bool saveChartToFile(string filename, int dpiX, int dpiY, int chartWidth, int chartHeight, EnumImageFormats imgFormat, bool cameFromClipping = false)
    {
      bool isOK = true;
      try
      {
        if (!cameFromClipping)
        {
          if (chartWidth > 0 && chartHeight > 0)
          {
            chart.Width = chartWidth;
            chart.Height = chartHeight;
          }
        }
        ImageFormat ifmt = ImageFormat.Png;
        switch (imgFormat)
        {
          case EnumImageFormats.Bmp:
            ifmt = ImageFormat.Bmp;
            break;
          case EnumImageFormats.Jpeg:
            ifmt = ImageFormat.Jpeg;
            break;
          case EnumImageFormats.Gif:
            ifmt = ImageFormat.Gif;
            break;
        }
        var bmp = _hlp.createBitmap(chart, dpiX, dpiY);
        if (cameFromClipping)
        {
          using (var full = bmp)
          {
            bmp = doClipping(full, dpiX, dpiY);
          }
        }
        if (null != bmp)
        {
          using (bmp)
          {
            bmp.Save(filename, ifmt);
          }
        }
        else
        {
          isOK = false;
        }
      }
      catch (Exception exc)
      {
        isOK = false;
        new ErrorHandler(exc);
      }
      return isOK;
    }

    /// <summary>
    /// Cuts a fixed 300×300 block, scaled by dpi/100 with integer division, out of the rendered
    /// bitmap onto the area background colour. Example: 200 dpi gives factor 2, a 600×600 result,
    /// and a source rectangle starting at x=500, y=60. When LargeFontsHandler.getSchriftgrad()
    /// returns from 120 up to but not including 125, the source moves right by another 30 units.
    /// </summary>
    private Bitmap doClipping(Bitmap bmp, int dpiX, int dpiY)
    {
      int factX = dpiX / 100;
      int factY = dpiY / 100;
      int width = 300 * factX;
      int height = 300 * factY;
      int largeFontOffset = 0;
      if (Mibelix.Syleno.Charts.Classes.LargeFontsHandler.getSchriftgrad() >= 120 && (Mibelix.Syleno.Charts.Classes.LargeFontsHandler.getSchriftgrad() < 125))
      {
        largeFontOffset = _SCROLL_THRESHOLD;
      }
      var bmpCut = new Bitmap(width, height);
      Rectangle recCut = new Rectangle(((250 + largeFontOffset) * factX), _SCROLL_THRESHOLD * factY, width, height);
      using (var brush = new SolidBrush(chart.ChartAreas[0].BackColor))
      {
        using (Graphics g = Graphics.FromImage(bmpCut))
        {
          g.FillRectangle(brush, new Rectangle(0, 0, width, height));
          g.DrawImage(bmp, new Rectangle(0, 0, width, height), recCut, System.Drawing.GraphicsUnit.Pixel);
        }
      }
      return bmpCut;
    }

    /// <summary>
    /// Renders without user interaction: marks remote mode (thicker end-marker pen), copies the
    /// flags into the fill handler, draws, then removes the info labels so exported images don't
    /// show the "[info]" markers.
    /// </summary>
    public void createChartFromRemote(EnumDiagrammType diaType, EnumChartStyles chartStyle)
    {
      _diaType = diaType;
      _chartStyle = chartStyle;
      _cameFromRemote = true;
      initFromRemote();
      showData();
      _hlp.removeAllZusatzInfos(chart);
    }

    /// <summary>
    /// fremdmittelPos picks the container through getFremdmittel; its ID must be in _ID before
    /// showData, because refreshSeries looks the container up by type and ID.
    /// </summary>
    public void createFremdmittelChartFromRemote(int fremdmittelPos)
    {
      _diaType = EnumDiagrammType.Fremdmittel;
      _cameFromRemote = true;
      initFromRemote();
      DataContainerFremdmittel dc = (DataContainerFremdmittel)_dcCollection.getFremdmittel(fremdmittelPos);
      // ID vergeben
      _ID = dc.ID;
      showData();
      _hlp.removeAllZusatzInfos(chart);
    }
    public void createFremdmittelRiesterChartFromRemote(int fremdmittelPos)
    {
      _diaType = EnumDiagrammType.FremdmittelRiester;
      _cameFromRemote = true;
      initFromRemote();
      DataContainerFremdmittelRiester dc = (DataContainerFremdmittelRiester)_dcCollection.getFremdmittelRiester(fremdmittelPos);
      // ID vergeben
      _ID = dc.ID;
      showData();
      _hlp.removeAllZusatzInfos(chart);
    }

    public void clearAndSaveLegends()
    {
      Legend[] legs = new Legend[chart.Legends.Count];
      chart.Legends.CopyTo(legs, 0);
    }

    /// <summary>
    /// Adds back the legends saved by createBausteineAsClippingFromRemote and then drops the
    /// reference, so a second call does nothing.
    /// </summary>
    public void restoreLegends()
    {
      if (null == _legends)
      {
        return;
      }
      foreach (Legend leg in _legends)
      {
        chart.Legends.Add(leg);
      }
      _legends = null;
    }

    /// <summary>
    /// Clears custom legend items left by the previous chart before the next fill.
    /// </summary>
    private void resetLegendsCustomItems()
    {
      if (chart.Legends.Count > 0)
      {
				if (chart.Legends[0].CustomItems.Count > 0)
				{
					chart.Legends[0].CustomItems.Clear();
				}
      }
    }

    /// <summary>
    /// Stores and removes the legends, turns on _cameFromClipping only for the duration of showData
    /// so fillAsMBBausteine gets the clipping data, then removes the info labels and any legends
    /// the fill created. restoreLegends returns the stored legends.
    /// </summary>
    public void createBausteineAsClippingFromRemote(Fremdmittelbausteine4Clipping fbClipping)
    {
      _legends = new Legend[chart.Legends.Count];
      chart.Legends.CopyTo(_legends, 0);
      chart.Legends.Clear();
      _diaType = EnumDiagrammType.ModulBFinanzierungsbausteine;
      initFromRemote();
      // doClipping's block fits the chart at its designer size. Mono scales the form by its own
      // font even at normal fonts (7×14 against the designer's 6×13): there it goes back to that.
      if (Type.GetType("Mono.Runtime") != null)
      {
        Scale(new SizeF(6F / AutoScaleDimensions.Width, 13F / AutoScaleDimensions.Height));
      }
      _cameFromClipping = true;
      _fbClipping = fbClipping;
      showData();
      _hlp.removeAllZusatzInfos(chart);
      chart.Legends.Clear();
      _cameFromClipping = false;
    }

    /// <summary>
    /// Same colour and flag sync as chkBlackWhite_CheckedChanged, but without redrawing and without
    /// touching the checkboxes.
    /// </summary>
    private void initFromRemote()
    {
      _fillHdl.withoutFirstYear = _withoutFirstYear;
      _fillHdl.blackAndWhite = _blackAndWhite;
      chart.ChartAreas[0].BackColor = _blackAndWhite ? _colorBWAreaBackground : _colorAreaBackground;
      if (chart.Legends.Count > 0)
      {
        chart.Legends[0].BackColor = _blackAndWhite ? _colorBWAreaBackground : _colorAreaBackground;
      }
    }

    private void debugOutAllPoints(Series s)
    {
      Console.WriteLine(s.Name);
      for (int i = 0; i < s.Points.Count; i++)
      {
        Console.WriteLine(s.Points[i]);
      }
    }

    /// <summary>
    /// Sets every point of the series named "empty1" and "empty2" to 0 and hides them from the
    /// legend; missing series are skipped.
    /// </summary>
    private void removeEmpty()
    {
      Series s = chart.Series.FindByName(_EMPTY1);
      if (null != s)
      {
        foreach (DataPoint p in s.Points)
        {
          p.SetValueY(0);
        }
        s.IsVisibleInLegend = false;
      }
      s = chart.Series.FindByName(_EMPTY2);
      if (null != s)
      {
        foreach (DataPoint p in s.Points)
        {
          p.SetValueY(0);
        }
        s.IsVisibleInLegend = false;
      }
    }

#endregion

#region Setters

		/// <summary>
		/// Every container goes into the collection; only Fremdmittel and FremdmittelRiester
		/// containers also get their own entry, because there can be several of them.
		/// </summary>
		public void addDataContainer(DataContainerBase dc)
    {
      _dcCollection.add(dc);
      if (dc.type == EnumDiagrammType.Fremdmittel)
      {
        fillDiaFremdmittel((DataContainerFremdmittel)dc);
      }
      else if (dc.type == EnumDiagrammType.FremdmittelRiester)
			{
        fillDiaFremdmittelRiester((DataContainerFremdmittelRiester)dc);
			}
    }

		/// <summary>
		/// Replaces the info container, appends its labels to the cache and shows them on the
		/// current chart at once.
		/// </summary>
		public void addDataContainerZusatzInfos(DataContainerZusatzinfos dc)
    {
      _dcZusatzInfos = dc;
      initAllZusatzInfos();
      addAllZusatzInfos(chart);
    }

    /// <summary>
    /// The style tabs are hidden for ModulB types and FremdmittelRiester, whose style is fixed by
    /// setDiatype4ModulB or skipped in showData.
    /// </summary>
    private bool checkEnabled()
    {
      return !(_diaType.ToString().ToLower().StartsWith("modulb")
							 || _diaType.ToString().ToLower().Equals("fremdmittelriester"));
    }

    /// <summary>
    /// False for the types where the first-year checkbox is hidden; PrintDocument_PrintPage also
    /// uses it to decide whether the info text is printed under the chart.
    /// </summary>
    private bool checkFirstYear()
    {
      bool ret = true;
      switch(_diaType)
      {
        case EnumDiagrammType.ModulBRiester2Gesamtbelastung:
        case EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand:
        case EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen:
        case EnumDiagrammType.ModulBVVBarwerte:
        case EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen:
        case EnumDiagrammType.ModulBKMZuwachs:
        case EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen:
        case EnumDiagrammType.ModulBIGZuwachs:
        case EnumDiagrammType.ModulBFinanzierungsbausteine:
          ret = false;
          break;
      }
      return ret;
    }

    /// <summary>
    /// The sender's Parent.Parent is its CtlFlow; every other diagram flow is cleared, so only one
    /// entry is selected across all tabs.
    /// </summary>
    public void resetSelectionDia(object sender)
    {
      CtlFlow ctlFlow = (CtlFlow)((LabelItem)sender).Parent.Parent;
      CtlFlow[] ctlFlowToReset = { ctlFlowDiaEinzel, ctlFlowDiaKombi, ctlFlowDiaFremd, ctlFlowDiaVarianten, ctlFlowDiaRiester, ctlFlowDiaKaufenMieten, ctlFlowDiaImmoGeld };
      foreach (CtlFlow ctlf in ctlFlowToReset)
      {
        if (!ctlf.Equals(ctlFlow))
        {
          ctlf.resetSelection();
        }
      }
    }

    /// <summary>
    /// Fits the chart to flowPanel minus its margins, stores that as the baseline and then lets
    /// handleScroll enlarge it.
    /// </summary>
    private void resizeChart()
    {
      chart.Dock = DockStyle.Top;
      chart.Width = flowPanel.Width - chart.Margin.Horizontal;
      chart.Height = flowPanel.Height - chart.Margin.Vertical;
      _initialChartSize = chart.Size;
      handleScroll();
    }

    /// <summary>
    /// Removes entries whose type has no container, so only charts with data stay selectable. With
    /// a B lock the ModulB entries are left in place, so they stay visible as locked and show the
    /// notice when clicked.
    /// </summary>
    private void showOnlyItemsWithData()
    {
			EnumDiagrammType[] toHandle = { EnumDiagrammType.BruttoBelastung, EnumDiagrammType.Nettobelastung, EnumDiagrammType.Nettoeinkommen, EnumDiagrammType.Steuervorteil, EnumDiagrammType.Abschreibung, EnumDiagrammType.Gesamtzinsen, EnumDiagrammType.Gesamttilgung, EnumDiagrammType.Gesamtausgaben, EnumDiagrammType.Restschuld, EnumDiagrammType.Objektwert };
			foreach (EnumDiagrammType t in toHandle)
			{
				if (!_dcCollection.Contains(t))
				{
					ctlFlowDiaEinzel.removeControl(ctlFlowDiaEinzel.getControl(t));
				}
			}

			// The four branches differ only in which ModulB Kombi entries are checked: rental
			// cases check the property-value and income/expense entries, owner-occupied cases
			// check ModulBRestschuld, and the lists with a B lock leave out the entries that the
			// lock should keep.
			if (!Eigennutzung)
      {
        if (!ShowNoModulB)
        {
					EnumDiagrammType[] diagramTypes = { EnumDiagrammType.BruttoBelastung2Nettobelastung, EnumDiagrammType.Nettoeinkommen2Bruttobelastung, EnumDiagrammType.Nettoeinkommen2Nettobelastung, EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung, EnumDiagrammType.Gesamtbelastung2Zins2Tilgung, EnumDiagrammType.ModulBRestschuld2Immowert, EnumDiagrammType.ModulBAusgaben2Einnahmen, EnumDiagrammType.ModulBRestschuldZibi };
					foreach (EnumDiagrammType t in diagramTypes)
					{
						if (!_dcCollection.Contains(t))
						{
							ctlFlowDiaKombi.removeControl(ctlFlowDiaKombi.getControl(t));
						}
					}
				}
        else
        {
					EnumDiagrammType[] diagramTypes = { EnumDiagrammType.BruttoBelastung2Nettobelastung, EnumDiagrammType.Nettoeinkommen2Bruttobelastung, EnumDiagrammType.Nettoeinkommen2Nettobelastung, EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung, EnumDiagrammType.Gesamtbelastung2Zins2Tilgung };
          foreach(EnumDiagrammType t in diagramTypes)
					{
            if (!_dcCollection.Contains(t))
            {
              ctlFlowDiaKombi.removeControl(ctlFlowDiaKombi.getControl(t));
            }
          }
				}
			}
      else
      {
        if (!ShowNoModulB)
        {
					EnumDiagrammType[] diagramTypes = { EnumDiagrammType.BruttoBelastung2Nettobelastung, EnumDiagrammType.Nettoeinkommen2Bruttobelastung, EnumDiagrammType.Nettoeinkommen2Nettobelastung, EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung, EnumDiagrammType.Gesamtbelastung2Zins2Tilgung, EnumDiagrammType.ModulBRestschuld, EnumDiagrammType.ModulBRestschuldZibi };
					foreach (EnumDiagrammType t in diagramTypes)
					{
						if (!_dcCollection.Contains(t))
						{
							ctlFlowDiaKombi.removeControl(ctlFlowDiaKombi.getControl(t));
						}
					}
				}
        else
        {
					EnumDiagrammType[] diagramTypes = { EnumDiagrammType.BruttoBelastung2Nettobelastung, EnumDiagrammType.Nettoeinkommen2Bruttobelastung, EnumDiagrammType.Nettoeinkommen2Nettobelastung, EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung, EnumDiagrammType.Gesamtbelastung2Zins2Tilgung, EnumDiagrammType.ModulBRestschuldZibi };
					foreach (EnumDiagrammType t in diagramTypes)
					{
						if (!_dcCollection.Contains(t))
						{
							ctlFlowDiaKombi.removeControl(ctlFlowDiaKombi.getControl(t));
						}
					}
				}
			}

			if (!ShowNoModulB)
      {
				EnumDiagrammType[] diagramTypes = { EnumDiagrammType.ModulBFinanzierungsbausteine };
				foreach (EnumDiagrammType t in diagramTypes)
				{
					if (!_dcCollection.Contains(t))
					{
						ctlFlowDiaFremd.removeControl(ctlFlowDiaFremd.getControl(t));
					}
				}
				diagramTypes = new EnumDiagrammType[] { EnumDiagrammType.ModulBVVBarwerte, EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen, EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand, EnumDiagrammType.ModulBVVNettobelastung };
				foreach (EnumDiagrammType t in diagramTypes)
				{
					if (!_dcCollection.Contains(t))
					{
						ctlFlowDiaVarianten.removeControl(ctlFlowDiaVarianten.getControl(t));
					}
				}
				diagramTypes = new EnumDiagrammType[] { EnumDiagrammType.ModulBRiester2Zins2Tilgung, EnumDiagrammType.ModulBRiester2Gesamtbelastung, EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether, EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung, EnumDiagrammType.ModulBRiesterLaufzeit };
				foreach (EnumDiagrammType t in diagramTypes)
				{
					if (!_dcCollection.Contains(t))
					{
						ctlFlowDiaRiester.removeControl(ctlFlowDiaRiester.getControl(t));
					}
				}
				diagramTypes = new EnumDiagrammType[] { EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen, EnumDiagrammType.ModulBKMZuwachs };
				foreach (EnumDiagrammType t in diagramTypes)
				{
					if (!_dcCollection.Contains(t))
					{
						ctlFlowDiaKaufenMieten.removeControl(ctlFlowDiaKaufenMieten.getControl(t));
					}
				}
				diagramTypes = new EnumDiagrammType[] { EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen, EnumDiagrammType.ModulBIGZuwachs };
				foreach (EnumDiagrammType t in diagramTypes)
				{
					if (!_dcCollection.Contains(t))
					{
						ctlFlowDiaImmoGeld.removeControl(ctlFlowDiaImmoGeld.getControl(t));
					}
				}
			}
    }

    /// <summary>
    /// These three checks go by enum-name prefix: "modulb" matches all module items, "modulbvv" the
    /// V items, and "modulbkm" or "modulbig" the Z items. Renaming an enum value changes which lock
    /// applies.
    /// </summary>
    private bool isModulBItem(EnumDiagrammType diaType)
    {
      return diaType.ToString().ToLower().StartsWith("modulb");
    }

    private bool isModulVItem(EnumDiagrammType diaType)
    {
      return diaType.ToString().ToLower().StartsWith("modulbvv");
    }

    private bool isModulZItem(EnumDiagrammType diaType)
    {
      return (diaType.ToString().ToLower().StartsWith("modulbkm") || diaType.ToString().ToLower().StartsWith("modulbig"));
    }

    /// <summary>
    /// Asks each Riester container in turn until one reports hasRiester(), then each
    /// FremdmittelRiester container; if none does, the Riester tab is removed from tabDia.
    /// </summary>
    private void checkRiester()
    {
      // ist in einem der Daten ein Riester vorhanden
      bool hasRiester = false;
      if (_dcCollection.Contains(EnumDiagrammType.ModulBRiester2Zins2Tilgung))
      {
        hasRiester = ((DataContainerMBRiesterZinsTilgung)_dcCollection.get(EnumDiagrammType.ModulBRiester2Zins2Tilgung)).hasRiester();
      }
      if (!hasRiester)
      {
        if (_dcCollection.Contains(EnumDiagrammType.ModulBRiester2Gesamtbelastung))
        {
          hasRiester = ((DataContainerMBRiesterGesamt)_dcCollection.get(EnumDiagrammType.ModulBRiester2Gesamtbelastung)).hasRiester();
        }
      }
      if (!hasRiester)
      {
        if (_dcCollection.Contains(EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether))
        {
          hasRiester = ((DataContainerMBRiesterAufwand)_dcCollection.get(EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether)).hasRiester();
        }
      }
      if (!hasRiester)
      {
        if (_dcCollection.Contains(EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung))
        {
          hasRiester = ((DataContainerMBRiesterZinsTilgungGesamtbelastung)_dcCollection.get(EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung)).hasRiester();
        }
      }
      if (!hasRiester)
      {
        if (_dcCollection.Contains(EnumDiagrammType.ModulBRiesterLaufzeit))
        {
          hasRiester = ((DataContainerMBRiesterLaufzeit)_dcCollection.get(EnumDiagrammType.ModulBRiesterLaufzeit)).hasRiester();
        }
      }
      if (!hasRiester)
      {
        foreach (DataContainerBase dcb in _dcCollection)
        {
          if (dcb.type == EnumDiagrammType.FremdmittelRiester)
          {
            if(((DataContainerFremdmittelRiester)dcb).hasRiester())
            {
              hasRiester = true;
              break;
            }
          }
        }
      }
      if (!hasRiester)
      {
        tabDia.TabPages.Remove(tpDiaRiester);
      }
    }

		public void setAreaBackgroundColor(System.Drawing.Color col)
		{
			chart.ChartAreas[0].BackColor = col;
		}

		public void setChartBackground(Color col)
    {
      chart.BackColor = col;
    }

#endregion

#region Events

    /// <summary>
    /// A lock is checked before drawing: a locked entry only shows an information box naming the
    /// required module, and the current chart and the other flows' selections stay unchanged. A B
    /// lock on a V or Z item mentions that module as well. Otherwise the other flows are cleared,
    /// the chart is redrawn and the style tab and first-year checkbox are shown or hidden for the
    /// new type.
    /// </summary>
    void ctlFlowDia_selectionChanged(object sender)
    {
      _diaType = ((LabelItem)sender).DiagrammType;
      _ID = ((LabelItem)sender).ID;
      if (_showNoModulB && isModulBItem(_diaType))
      {
        string m = "";
        if (isModulVItem(_diaType))
        {
          m = " und dem Modul \"V - Variante\"";
        }
        else if (isModulZItem(_diaType))
        {
          m = " und dem Modul \"Z - Zusätze\"";
        }
        string s = "Sehr geehrter Kunde, \n";
        s += "diese Grafik kann nicht angezeigt werden, da diese nur in Verbindung mit dem MIBELIX-Optifi Modul \"B - Beratung\"" + m + " zur Verfügung steht. ";
        s += "Zusätzlich kann diese Grafik in Verbindung mit Modul - B direkt im stark erweiterten Kundenausdruck ";
				s += "integriert werden.\n\n";
				s += "Für weitere Informationen zum Modul - B und ggf. eine kostenlose Demoversion wenden Sie sich bitte ";
				s += "unter 01234/5678-90 oder vertrieb@vendor.example an den MIBELIX-Vertrieb.";
				MessageBox.Show(s, "MIBELIX-Optifi Grafik", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
			else  if (_showNoModulV && isModulVItem(_diaType))
			{
				string s = "Sehr geehrter Kunde, \n";
				s += "diese Grafik kann nicht angezeigt werden, da diese nur in Verbindung mit dem MIBELIX-Optifi Modul \"V - Variante\" zur Verfügung steht. \n\n"; 
				s += "Für weitere Informationen zum Modul - B und ggf. eine kostenlose Demoversion wenden Sie sich bitte ";
				s += "unter 01234/5678-90 oder vertrieb@vendor.example an den MIBELIX-Vertrieb.";
				MessageBox.Show(s, "MIBELIX-Optifi Grafik", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else  if (_showNoModulZ && isModulZItem(_diaType))
      {
				string s = "Sehr geehrter Kunde, \n";
				s += "diese Grafik kann nicht angezeigt werden, da diese nur in Verbindung mit dem MIBELIX-Optifi Modul \"Z - Zusätze\" zur Verfügung steht. \n\n"; 
				s += "Für weitere Informationen zum Modul - B und ggf. eine kostenlose Demoversion wenden Sie sich bitte ";
				s += "unter 01234/5678-90 oder vertrieb@vendor.example an den MIBELIX-Vertrieb.";
				MessageBox.Show(s, "MIBELIX-Optifi Grafik", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
      else
      {
        resetSelectionDia(sender);
        showData();
        tabChartStyle.Visible = checkEnabled();
        chkFirstYear.Visible = checkFirstYear();
      }
    }

    /// <summary>
    /// Clears the selection in every style flow except the sender's, so only one style is selected
    /// across the four style tabs. The new style is applied to the existing series without
    /// refilling, and the chart is resized because bar styles scroll vertically and the others
    /// horizontally.
    /// </summary>
    void ctlFlowStyle_selectionChanged(object sender)
    {
      // Alle anderen untereinander und zu den Diagrammtypen löschen
      foreach (TabPage tp in tabChartStyle.TabPages)
      {
        foreach (CtlFlow ctlf in tp.Controls)
        {
          if (!((LabelItem)sender).Parent.Parent.Equals(ctlf))
          {
            ctlf.resetSelection();
          }
        }
      }
      _chartStyle = ((LabelItem)sender).StyleType;
      setChartType();
      resizeChart();
    }

    private void FrmCharts_Paint(object sender, PaintEventArgs e)
    {
    }

    /// <summary>
    /// When checkFirstYear allows it, builds the info text, one line per year such as "[3] a : b",
    /// and measures it at the printable width with chartPrint's axis font. The chart area shrinks
    /// by that height plus 20. The text box then starts 10 below the chart: with a margin height of
    /// 1000 and text of 100, the chart gets 880 and the text runs from 890 to 990.
    /// </summary>
    void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
    {
      Rectangle rect = e.MarginBounds;
      string text = "";
			Size zusatzInfoSize = Size.Empty;
      if (checkFirstYear())
      {
        text = "Zusatzinformationen:";
        if (null != _dcZusatzInfos)
        {
          for (int i = 0; i < _dcZusatzInfos.getList().Count; i++)
          {
            DataItemYearZusatzinfos c = _dcZusatzInfos.getList()[i];
            text += "\n";
            text = text + "[" + c.Year.ToString() + "] ";
            for (int j = 0; j < c.getList().Count; j++)
            {
              text += (j == 0 ? c.getList()[j] : " : " + c.getList()[j]);
            }
          }
        }
        // Measured on the page itself: Mono has no PrinterSettings.CreateMeasurementGraphics.
				zusatzInfoSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString(text, chartPrint.ChartAreas[0].Axes[0].LabelStyle.Font, rect.Width));
        rect.Height -= zusatzInfoSize.Height;
        rect.Height -= 20;
      }
      chartPrint.Printing.PrintPaint(e.Graphics, rect);
      if (checkFirstYear())
      {

        StringFormat sf = new StringFormat() { Alignment = StringAlignment.Near };
				Rectangle infoTextRect = new Rectangle() { Height = zusatzInfoSize.Height, Width = rect.Width, X = e.MarginBounds.Left, Y = e.MarginBounds.Top + rect.Height + 10 };
        SolidBrush b = new SolidBrush(_blackAndWhite ? _colorBWAreaBackground : _colorAreaBackground);
        e.Graphics.FillRectangle(b, infoTextRect);
        b.Dispose();
        // Mono's printer page draws text 100/72 times as large and as far out as the other shapes
        // (its units of 1/100 inch taken as points), so the text left the box: there it starts at
        // the box's corner, scaled back.
        if (Type.GetType("Mono.Runtime") != null)
        {
          e.Graphics.TranslateTransform(infoTextRect.X, infoTextRect.Y);
          e.Graphics.ScaleTransform(0.72F, 0.72F);
          infoTextRect = new Rectangle(0, 0, (int)Math.Ceiling(infoTextRect.Width / 0.72F), (int)Math.Ceiling(infoTextRect.Height / 0.72F));
        }
        e.Graphics.DrawString(text, chartPrint.ChartAreas[0].Axes[0].LabelStyle.Font, Brushes.Black, infoTextRect, sf);
      }
    }

    /// <summary>
    /// Shows the stored Tag text for an info label found by its marker text, or for any custom
    /// label hit as an axis label image. Any other hit hides the tooltip. An empty text neither
    /// shows nor hides it.
    /// </summary>
    void chart_GetToolTipText(object sender, ToolTipEventArgs e)
    {
      bool show = false;
      string toolTipText = "";
      if (null != e.HitTestResult.Object)
      {
        if (e.HitTestResult.Object is CustomLabel)
        {
          CustomLabel cl = (CustomLabel)e.HitTestResult.Object;
          if (cl.Text.Equals(_HITTESTVALUE))
          {
            show = true;
            toolTipText = (string)cl.Tag;
          }
        }
      }
      if (e.HitTestResult.ChartElementType == ChartElementType.AxisLabelImage)
      {
        show = true;
        // ToolTip customised for every CustomLabel
        if (e.HitTestResult.Object is CustomLabel)
        {
          CustomLabel cl = (CustomLabel)e.HitTestResult.Object;
          toolTipText = (string)cl.Tag;
        }
      }
      if (show)
      {
        if (!toolTipText.Equals(""))
        {
          toolie.Show(toolTipText, this.chart, e.X, e.Y);
        }
      }
      else
      {
        toolie.Hide(this.chart);
      }
    }
    /// <summary>
    /// Scales the four button widths by the width ratio (800 to 1200 gives 1.5, so 170 becomes
    /// 255), then spreads fullscreen and clipboard evenly between close and print. The gap is
    /// cmdPrint.Left minus cmdClose's right edge, minus the two middle widths, divided by three:
    /// 604 - 190 - 340 = 74, giving 24 per gap.
    /// </summary>
    private void FrmCharts_SizeChanged(object sender, EventArgs e) 
    {
      double wid1 = this.Width;
      double quo = wid1/_formerFormWidth;
      cmdClose.Width = (int)(cmdClose.Width * quo);
      cmdPrint.Width = (int)(cmdPrint.Width * quo);
      cmdFullScreen.Width = (int)(cmdFullScreen.Width * quo);
      cmdClipboard.Width = (int)(cmdClipboard.Width * quo);
      _formerFormWidth = Width;
      int puffer = pnlDockBottom.Width - cmdClose.Left - cmdClose.Width - (pnlDockBottom.Width - cmdPrint.Left);
      puffer = (puffer - cmdFullScreen.Width - cmdClipboard.Width)/3;
      cmdFullScreen.Left = cmdClose.Left + cmdClose.Width + puffer;
      cmdClipboard.Left = cmdFullScreen.Left + cmdFullScreen.Width + puffer;
      resizeChart();
    }

    /// <summary>
    /// On a tab change, selects the first entry that is enabled and not red; if there is none, the
    /// selection stays as it was.
    /// </summary>
    void tabDia_SelectedIndexChanged(object sender, EventArgs e)
    {
      CtlFlow ctlflow = (CtlFlow)tabDia.SelectedTab.Controls[0];
      for (int i = 0; i < ctlflow.ItemCount; i++)
      {
        LabelItem itm = (LabelItem)ctlflow.getControl(i);
        if (itm.Enabled && !itm.isRed())
        {
          ctlflow.selectLabelItem(itm);
          return;
        }
      }
    }

    void chart_PostPaint(object sender, ChartPaintEventArgs e)
    {
      if (_diaType == EnumDiagrammType.ModulBRestschuldZibi && _endeZibiJahr > 0)
      {
        _hlp.doPostPaint(_endeZibiJahr, _endeZibiMonat, e, getFittingPen());
      }
    }

    /// <summary>
    /// Picks one of the four end-marker pens by remote mode and black/white mode.
    /// </summary>
    private Pen getFittingPen()
    {
      if (!_cameFromRemote)
      {
        return _blackAndWhite ? _penEndeZibiBw : _penEndeZibi;
      }
      else
      {
        return _blackAndWhite ? _penEndeZibiBwFromRemote : _penEndeZibiFromRemote;
      }
    }

		/// <summary>
		/// Only switches the point labels on or off on the current series; no refill is needed.
		/// </summary>
		private void chkPointLabels_CheckedChanged(object sender, EventArgs e)
    {
      _showLabels = chkPointLabels.Checked;
      _hlp.refreshLabels(_showLabels);
    }

    /// <summary>
    /// Pruning must come before the first selection so no empty entry is chosen. If the
    /// Einzelauswertung tab is empty it switches to the Kombinationen tab (index 1). Copying the
    /// properties into the checkboxes fires their CheckedChanged handlers when a value differs from
    /// the designer default, which can trigger an extra redraw.
    /// </summary>
    private void FrmCharts_Load(object sender, EventArgs e)
    {
      showOnlyItemsWithData();
      if (ctlFlowDiaEinzel.countItems() > 0)
      {
        ctlFlowDiaEinzel.SelectedControl = ctlFlowDiaEinzel.getControl(0);
      }
      else if (ctlFlowDiaKombi.countItems() > 0)
      {
        tabDia.SelectedIndex = 1;
        ctlFlowDiaKombi.SelectedControl = ctlFlowDiaKombi.getControl(0);
      }
      ctlFlowStyleSaeule.SelectedControl = ctlFlowStyleSaeule.getControl(0);
      chkBlackWhite.Checked = _blackAndWhite;
      chkPointLabels.Checked = _showLabels;
      chkFirstYear.Checked = _withoutFirstYear;
      resizeChart();
    }

    /// <summary>
    /// The first-year setting is used when series are filled, so a full refill is needed.
    /// </summary>
    private void chkFirstYear_CheckedChanged(object sender, EventArgs e)
    {
      _withoutFirstYear = chkFirstYear.Checked;
      _fillHdl.withoutFirstYear = _withoutFirstYear; 
      showData();
    }

    /// <summary>
    /// IsDemo blocks printing and only shows a notice.
    /// </summary>
    private void cmdPrint_Click(object sender, EventArgs e)
    {
      if (IsDemo)
      {
        string s = "Ein Audruck ist in der Demoversion leider nicht möglich.\n";
        s += "Bitte setzen Sie sich mit dem MIBELIX-Vertrieb (01234/5678-90) \n";
        s += "in Verbindung und erwerben Sie die Vollversion.\n";
        MessageBox.Show(s, "Demoversionsbeschränkung",MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
      else _hlp.doPrint(chartPrint, _colorAxisLines, false, null);
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Colours are applied when series are filled, so besides the backgrounds a full refill through
    /// showData is needed.
    /// </summary>
    private void chkBlackWhite_CheckedChanged(object sender, EventArgs e)
    {
      _blackAndWhite = chkBlackWhite.Checked;
      _fillHdl.blackAndWhite = _blackAndWhite;
      chart.ChartAreas[0].BackColor = _blackAndWhite ? _colorBWAreaBackground : _colorAreaBackground;
      if (chart.Legends.Count > 0)
      {
        chart.Legends[0].BackColor = _blackAndWhite ? _colorBWAreaBackground : _colorAreaBackground;
      }
      showData();
    }

    /// <summary>
    /// Serialises the chart without the info labels into a stream for FrmBigChart, then re-adds
    /// them from the cache if there were any. For the ModulBRestschuldZibi chart the end date and
    /// pen are passed along, because the marker is drawn after painting and isn't part of the saved
    /// chart.
    /// </summary>
    private void cmdFullScreen_Click(object sender, EventArgs e)
    {
      bool containsInfo = chart.ChartAreas[0].AxisX.CustomLabels.Count > 0;

      _hlp.removeAllZusatzInfos(chart);
      chart.Serializer.Content = SerializationContents.All;
      MemoryStream ms = new MemoryStream();
      chart.Serializer.Save(ms);
      if (containsInfo)
      {
        addAllZusatzInfos(chart);
      }
      FrmBigChart form = new FrmBigChart(ms);
      form.Text = this.Text + " / Vollbild";
      if (_diaType == EnumDiagrammType.ModulBRestschuldZibi)
      {
        form.setExtraData(_endeZibiJahr, _endeZibiMonat, getFittingPen());
      }
      form.ShowDialog();
      form.Dispose();
      form = null;
    }

    /// <summary>
    /// Copies a PNG snapshot of the chart to the clipboard as a bitmap, leaving out the info labels
    /// the same way cmdFullScreen_Click does.
    /// </summary>
    private void cmdClipboard_Click(object sender, EventArgs e)
    {
      bool containsInfo = chart.ChartAreas[0].AxisX.CustomLabels.Count > 0;

      _hlp.removeAllZusatzInfos(chart);
      chart.Serializer.Content = SerializationContents.All;
      MemoryStream ms = new MemoryStream();
      chart.SaveImage(ms, ChartImageFormat.Png);
      Bitmap bmp = new Bitmap(ms);
      Clipboard.SetDataObject(bmp);
      if (containsInfo)
      {
        addAllZusatzInfos(chart);
      }
      MessageBox.Show("Die Grafik wurde erfolgreich in die Zwischenablage übertragen.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Hides Form.ShowDialog with new, so checkRiester only runs when the call is made through a
    /// FrmCharts reference; a call through a Form variable goes straight to the base method.
    /// </summary>
    new public DialogResult ShowDialog()
    {
			checkRiester();
      return base.ShowDialog();
    }
	
		private void cmdTest_Click(object sender, EventArgs e)
		{
      chart.Invalidate();
    }


    #endregion

#region designer-fields
    private TabControl tabDia;
    private TabPage tpDiaEinzel;
    private CtlFlow ctlFlowDiaEinzel;
    private TabPage tpDiaKombi;
    private TabPage tpDiaFremd;
    private CtlFlow ctlFlowDiaKombi;
    private CtlFlow ctlFlowDiaFremd;
    private TabPage tpStyleSaeule;
    private CtlFlow ctlFlowStyleSaeule;
    private TabControl tabChartStyle;
    private TabPage tpStyleBalken;
    private TabPage tpStyleLinie;
    private TabPage tpStyleFlaeche;
    private CtlFlow ctlFlowStyleBalken;
    private CtlFlow ctlFlowStyleLinien;
    private CtlFlow ctlFlowStyleFlaeche;
    /// <summary>
    /// Scroll host for the chart; its AutoScroll is what handleScroll relies on when it enlarges
    /// the chart beyond the visible area.
    /// </summary>
    private FlowLayoutPanel flowPanel;
    /// <summary>
    /// Visible chart that every fill, style and export operation works on.
    /// </summary>
    private System.Windows.Forms.DataVisualization.Charting.Chart chart;
    /// <summary>
    /// Tooltip used for the info labels, created in the components container, so Dispose releases
    /// it.
    /// </summary>
    private ToolTip toolie;
    private Button cmdClose;
    private Button cmdPrint;
    /// <summary>
    /// Hidden second chart (Visible is false) whose PrintDocument is set up in addEventHandler and
    /// painted in PrintDocument_PrintPage.
    /// </summary>
    private System.Windows.Forms.DataVisualization.Charting.Chart chartPrint;
    private TabPage tpVarianten;
    private CtlFlow ctlFlowDiaVarianten;
    private TabPage tpDiaRiester;
    private CtlFlow ctlFlowDiaRiester;
    private TabPage tpDiaKaufenMieten;
    private CtlFlow ctlFlowDiaKaufenMieten;
    private TabPage tpDiaImmoGeld;
    private CtlFlow ctlFlowDiaImmoGeld;
    private Panel pnlControls;
    private CheckBox chkPointLabels;
    private CheckBox chkFirstYear;
    private CheckBox chkBlackWhite;
    private Button cmdFullScreen;
    private Panel pnlDockTop;
    private Panel pnlDockBottom;
    private Panel pnlDockFill;
    private Button cmdClipboard;
		private System.ComponentModel.IContainer components = null;
    private Button cmdTest;
    /// <summary>
    /// Backing field for IsDemo, read by cmdPrint_Click.
    /// </summary>
    private bool _isDemo;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      // Releases the designer components container, which holds toolie.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
      System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
      System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
      System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
      System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
      System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
      this.tabDia = new System.Windows.Forms.TabControl();
      this.tpDiaEinzel = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaEinzel = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpDiaKombi = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaKombi = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpDiaFremd = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaFremd = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpDiaRiester = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaRiester = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpVarianten = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaVarianten = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpDiaKaufenMieten = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaKaufenMieten = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpDiaImmoGeld = new System.Windows.Forms.TabPage();
      this.ctlFlowDiaImmoGeld = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpStyleSaeule = new System.Windows.Forms.TabPage();
      this.ctlFlowStyleSaeule = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tabChartStyle = new System.Windows.Forms.TabControl();
      this.tpStyleBalken = new System.Windows.Forms.TabPage();
      this.ctlFlowStyleBalken = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpStyleLinie = new System.Windows.Forms.TabPage();
      this.ctlFlowStyleLinien = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.tpStyleFlaeche = new System.Windows.Forms.TabPage();
      this.ctlFlowStyleFlaeche = new Mibelix.Syleno.Charts.Controls.CtlFlow();
      this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
      this.toolie = new System.Windows.Forms.ToolTip(this.components);
      this.cmdClose = new System.Windows.Forms.Button();
      this.cmdPrint = new System.Windows.Forms.Button();
      this.chartPrint = new System.Windows.Forms.DataVisualization.Charting.Chart();
      this.pnlControls = new System.Windows.Forms.Panel();
      this.chkBlackWhite = new System.Windows.Forms.CheckBox();
      this.chkPointLabels = new System.Windows.Forms.CheckBox();
      this.chkFirstYear = new System.Windows.Forms.CheckBox();
      this.cmdFullScreen = new System.Windows.Forms.Button();
      this.pnlDockTop = new System.Windows.Forms.Panel();
      this.pnlDockBottom = new System.Windows.Forms.Panel();
      this.cmdTest = new System.Windows.Forms.Button();
      this.cmdClipboard = new System.Windows.Forms.Button();
      this.pnlDockFill = new System.Windows.Forms.Panel();
      this.tabDia.SuspendLayout();
      this.tpDiaEinzel.SuspendLayout();
      this.tpDiaKombi.SuspendLayout();
      this.tpDiaFremd.SuspendLayout();
      this.tpDiaRiester.SuspendLayout();
      this.tpVarianten.SuspendLayout();
      this.tpDiaKaufenMieten.SuspendLayout();
      this.tpDiaImmoGeld.SuspendLayout();
      this.tpStyleSaeule.SuspendLayout();
      this.tabChartStyle.SuspendLayout();
      this.tpStyleBalken.SuspendLayout();
      this.tpStyleLinie.SuspendLayout();
      this.tpStyleFlaeche.SuspendLayout();
      this.flowPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chartPrint)).BeginInit();
      this.pnlControls.SuspendLayout();
      this.pnlDockTop.SuspendLayout();
      this.pnlDockBottom.SuspendLayout();
      this.pnlDockFill.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabDia
      // 
      this.tabDia.Controls.Add(this.tpDiaEinzel);
      this.tabDia.Controls.Add(this.tpDiaKombi);
      this.tabDia.Controls.Add(this.tpDiaFremd);
      this.tabDia.Controls.Add(this.tpDiaRiester);
      this.tabDia.Controls.Add(this.tpVarianten);
      this.tabDia.Controls.Add(this.tpDiaKaufenMieten);
      this.tabDia.Controls.Add(this.tpDiaImmoGeld);
      this.tabDia.Dock = System.Windows.Forms.DockStyle.Top;
      this.tabDia.Location = new System.Drawing.Point(10, 10);
      this.tabDia.Name = "tabDia";
      this.tabDia.Padding = new System.Drawing.Point(6, 6);
      this.tabDia.SelectedIndex = 0;
      this.tabDia.Size = new System.Drawing.Size(774, 76);
      this.tabDia.TabIndex = 0;
      // 
      // tpDiaEinzel
      // 
      this.tpDiaEinzel.Controls.Add(this.ctlFlowDiaEinzel);
      this.tpDiaEinzel.Location = new System.Drawing.Point(4, 28);
      this.tpDiaEinzel.Name = "tpDiaEinzel";
      this.tpDiaEinzel.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaEinzel.Size = new System.Drawing.Size(766, 44);
      this.tpDiaEinzel.TabIndex = 0;
      this.tpDiaEinzel.Text = "Einzelauswertung";
      this.tpDiaEinzel.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaEinzel
      // 
      this.ctlFlowDiaEinzel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaEinzel.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaEinzel.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaEinzel.Name = "ctlFlowDiaEinzel";
      this.ctlFlowDiaEinzel.SelectedControl = null;
      this.ctlFlowDiaEinzel.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaEinzel.TabIndex = 0;
      // 
      // tpDiaKombi
      // 
      this.tpDiaKombi.Controls.Add(this.ctlFlowDiaKombi);
      this.tpDiaKombi.Location = new System.Drawing.Point(4, 28);
      this.tpDiaKombi.Name = "tpDiaKombi";
      this.tpDiaKombi.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaKombi.Size = new System.Drawing.Size(766, 44);
      this.tpDiaKombi.TabIndex = 1;
      this.tpDiaKombi.Text = "Kombinationen";
      this.tpDiaKombi.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaKombi
      // 
      this.ctlFlowDiaKombi.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaKombi.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaKombi.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaKombi.Name = "ctlFlowDiaKombi";
      this.ctlFlowDiaKombi.SelectedControl = null;
      this.ctlFlowDiaKombi.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaKombi.TabIndex = 1;
      // 
      // tpDiaFremd
      // 
      this.tpDiaFremd.Controls.Add(this.ctlFlowDiaFremd);
      this.tpDiaFremd.Location = new System.Drawing.Point(4, 28);
      this.tpDiaFremd.Name = "tpDiaFremd";
      this.tpDiaFremd.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaFremd.Size = new System.Drawing.Size(766, 44);
      this.tpDiaFremd.TabIndex = 2;
      this.tpDiaFremd.Text = "Fremdmittel";
      this.tpDiaFremd.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaFremd
      // 
      this.ctlFlowDiaFremd.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaFremd.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaFremd.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaFremd.Name = "ctlFlowDiaFremd";
      this.ctlFlowDiaFremd.SelectedControl = null;
      this.ctlFlowDiaFremd.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaFremd.TabIndex = 2;
      // 
      // tpDiaRiester
      // 
      this.tpDiaRiester.Controls.Add(this.ctlFlowDiaRiester);
      this.tpDiaRiester.Location = new System.Drawing.Point(4, 28);
      this.tpDiaRiester.Name = "tpDiaRiester";
      this.tpDiaRiester.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaRiester.Size = new System.Drawing.Size(766, 44);
      this.tpDiaRiester.TabIndex = 4;
      this.tpDiaRiester.Text = "Riester";
      this.tpDiaRiester.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaRiester
      // 
      this.ctlFlowDiaRiester.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaRiester.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaRiester.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaRiester.Name = "ctlFlowDiaRiester";
      this.ctlFlowDiaRiester.SelectedControl = null;
      this.ctlFlowDiaRiester.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaRiester.TabIndex = 1;
      // 
      // tpVarianten
      // 
      this.tpVarianten.Controls.Add(this.ctlFlowDiaVarianten);
      this.tpVarianten.Location = new System.Drawing.Point(4, 28);
      this.tpVarianten.Name = "tpVarianten";
      this.tpVarianten.Padding = new System.Windows.Forms.Padding(3);
      this.tpVarianten.Size = new System.Drawing.Size(766, 44);
      this.tpVarianten.TabIndex = 3;
      this.tpVarianten.Text = "Variantenvergleich";
      this.tpVarianten.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaVarianten
      // 
      this.ctlFlowDiaVarianten.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaVarianten.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaVarianten.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaVarianten.Name = "ctlFlowDiaVarianten";
      this.ctlFlowDiaVarianten.SelectedControl = null;
      this.ctlFlowDiaVarianten.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaVarianten.TabIndex = 0;
      // 
      // tpDiaKaufenMieten
      // 
      this.tpDiaKaufenMieten.Controls.Add(this.ctlFlowDiaKaufenMieten);
      this.tpDiaKaufenMieten.Location = new System.Drawing.Point(4, 28);
      this.tpDiaKaufenMieten.Name = "tpDiaKaufenMieten";
      this.tpDiaKaufenMieten.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaKaufenMieten.Size = new System.Drawing.Size(766, 44);
      this.tpDiaKaufenMieten.TabIndex = 5;
      this.tpDiaKaufenMieten.Text = "Kaufen / Mieten";
      this.tpDiaKaufenMieten.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaKaufenMieten
      // 
      this.ctlFlowDiaKaufenMieten.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaKaufenMieten.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaKaufenMieten.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaKaufenMieten.Name = "ctlFlowDiaKaufenMieten";
      this.ctlFlowDiaKaufenMieten.SelectedControl = null;
      this.ctlFlowDiaKaufenMieten.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaKaufenMieten.TabIndex = 2;
      // 
      // tpDiaImmoGeld
      // 
      this.tpDiaImmoGeld.Controls.Add(this.ctlFlowDiaImmoGeld);
      this.tpDiaImmoGeld.Location = new System.Drawing.Point(4, 28);
      this.tpDiaImmoGeld.Name = "tpDiaImmoGeld";
      this.tpDiaImmoGeld.Padding = new System.Windows.Forms.Padding(3);
      this.tpDiaImmoGeld.Size = new System.Drawing.Size(766, 44);
      this.tpDiaImmoGeld.TabIndex = 6;
      this.tpDiaImmoGeld.Text = "Immobilien / Geldanlage";
      this.tpDiaImmoGeld.UseVisualStyleBackColor = true;
      // 
      // ctlFlowDiaImmoGeld
      // 
      this.ctlFlowDiaImmoGeld.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowDiaImmoGeld.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowDiaImmoGeld.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowDiaImmoGeld.Name = "ctlFlowDiaImmoGeld";
      this.ctlFlowDiaImmoGeld.SelectedControl = null;
      this.ctlFlowDiaImmoGeld.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowDiaImmoGeld.TabIndex = 3;
      // 
      // tpStyleSaeule
      // 
      this.tpStyleSaeule.Controls.Add(this.ctlFlowStyleSaeule);
      this.tpStyleSaeule.Location = new System.Drawing.Point(4, 28);
      this.tpStyleSaeule.Name = "tpStyleSaeule";
      this.tpStyleSaeule.Padding = new System.Windows.Forms.Padding(3);
      this.tpStyleSaeule.Size = new System.Drawing.Size(766, 44);
      this.tpStyleSaeule.TabIndex = 0;
      this.tpStyleSaeule.Text = "Säule";
      this.tpStyleSaeule.UseVisualStyleBackColor = true;
      // 
      // ctlFlowStyleSaeule
      // 
      this.ctlFlowStyleSaeule.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowStyleSaeule.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowStyleSaeule.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowStyleSaeule.Name = "ctlFlowStyleSaeule";
      this.ctlFlowStyleSaeule.SelectedControl = null;
      this.ctlFlowStyleSaeule.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowStyleSaeule.TabIndex = 1;
      // 
      // tabChartStyle
      // 
      this.tabChartStyle.Controls.Add(this.tpStyleSaeule);
      this.tabChartStyle.Controls.Add(this.tpStyleBalken);
      this.tabChartStyle.Controls.Add(this.tpStyleLinie);
      this.tabChartStyle.Controls.Add(this.tpStyleFlaeche);
      this.tabChartStyle.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.tabChartStyle.Location = new System.Drawing.Point(10, 94);
      this.tabChartStyle.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
      this.tabChartStyle.Name = "tabChartStyle";
      this.tabChartStyle.Padding = new System.Drawing.Point(6, 6);
      this.tabChartStyle.SelectedIndex = 0;
      this.tabChartStyle.Size = new System.Drawing.Size(774, 76);
      this.tabChartStyle.TabIndex = 1;
      // 
      // tpStyleBalken
      // 
      this.tpStyleBalken.Controls.Add(this.ctlFlowStyleBalken);
      this.tpStyleBalken.Location = new System.Drawing.Point(4, 28);
      this.tpStyleBalken.Name = "tpStyleBalken";
      this.tpStyleBalken.Padding = new System.Windows.Forms.Padding(3);
      this.tpStyleBalken.Size = new System.Drawing.Size(766, 44);
      this.tpStyleBalken.TabIndex = 1;
      this.tpStyleBalken.Text = "Balken";
      this.tpStyleBalken.UseVisualStyleBackColor = true;
      // 
      // ctlFlowStyleBalken
      // 
      this.ctlFlowStyleBalken.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowStyleBalken.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowStyleBalken.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowStyleBalken.Name = "ctlFlowStyleBalken";
      this.ctlFlowStyleBalken.SelectedControl = null;
      this.ctlFlowStyleBalken.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowStyleBalken.TabIndex = 0;
      // 
      // tpStyleLinie
      // 
      this.tpStyleLinie.Controls.Add(this.ctlFlowStyleLinien);
      this.tpStyleLinie.Location = new System.Drawing.Point(4, 28);
      this.tpStyleLinie.Name = "tpStyleLinie";
      this.tpStyleLinie.Padding = new System.Windows.Forms.Padding(3);
      this.tpStyleLinie.Size = new System.Drawing.Size(766, 44);
      this.tpStyleLinie.TabIndex = 2;
      this.tpStyleLinie.Text = "Linie";
      this.tpStyleLinie.UseVisualStyleBackColor = true;
      // 
      // ctlFlowStyleLinien
      // 
      this.ctlFlowStyleLinien.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowStyleLinien.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowStyleLinien.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowStyleLinien.Name = "ctlFlowStyleLinien";
      this.ctlFlowStyleLinien.SelectedControl = null;
      this.ctlFlowStyleLinien.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowStyleLinien.TabIndex = 0;
      // 
      // tpStyleFlaeche
      // 
      this.tpStyleFlaeche.Controls.Add(this.ctlFlowStyleFlaeche);
      this.tpStyleFlaeche.Location = new System.Drawing.Point(4, 28);
      this.tpStyleFlaeche.Name = "tpStyleFlaeche";
      this.tpStyleFlaeche.Padding = new System.Windows.Forms.Padding(3);
      this.tpStyleFlaeche.Size = new System.Drawing.Size(766, 44);
      this.tpStyleFlaeche.TabIndex = 3;
      this.tpStyleFlaeche.Text = "Fläche";
      this.tpStyleFlaeche.UseVisualStyleBackColor = true;
      // 
      // ctlFlowStyleFlaeche
      // 
      this.ctlFlowStyleFlaeche.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctlFlowStyleFlaeche.Location = new System.Drawing.Point(3, 3);
      this.ctlFlowStyleFlaeche.Margin = new System.Windows.Forms.Padding(0);
      this.ctlFlowStyleFlaeche.Name = "ctlFlowStyleFlaeche";
      this.ctlFlowStyleFlaeche.SelectedControl = null;
      this.ctlFlowStyleFlaeche.Size = new System.Drawing.Size(760, 38);
      this.ctlFlowStyleFlaeche.TabIndex = 0;
      // 
      // flowPanel
      // 
      this.flowPanel.AutoScroll = true;
      this.flowPanel.BackColor = System.Drawing.Color.White;
      this.flowPanel.Controls.Add(this.chart);
      this.flowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowPanel.Location = new System.Drawing.Point(10, 5);
      this.flowPanel.Name = "flowPanel";
      this.flowPanel.Size = new System.Drawing.Size(774, 318);
      this.flowPanel.TabIndex = 8;
      // 
      // chart
      // 
      chartArea1.Name = "ChartArea1";
      this.chart.ChartAreas.Add(chartArea1);
      legend1.Name = "Legend1";
      this.chart.Legends.Add(legend1);
      this.chart.Location = new System.Drawing.Point(3, 3);
      this.chart.Name = "chart";
      series1.ChartArea = "ChartArea1";
      series1.Legend = "Legend1";
      series1.Name = "Series1";
      this.chart.Series.Add(series1);
      this.chart.Size = new System.Drawing.Size(760, 315);
      this.chart.TabIndex = 9;
      this.chart.TabStop = false;
      this.chart.Text = "chart1";
      // 
      // toolie
      // 
      this.toolie.AutoPopDelay = 1000;
      this.toolie.InitialDelay = 500;
      this.toolie.ReshowDelay = 100;
      this.toolie.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // 
      // cmdClose
      // 
      this.cmdClose.Dock = System.Windows.Forms.DockStyle.Left;
      this.cmdClose.Location = new System.Drawing.Point(20, 10);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(170, 30);
      this.cmdClose.TabIndex = 5;
      this.cmdClose.Text = "Schließen";
      this.cmdClose.UseVisualStyleBackColor = true;
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // cmdPrint
      // 
      this.cmdPrint.Dock = System.Windows.Forms.DockStyle.Right;
      this.cmdPrint.Location = new System.Drawing.Point(604, 10);
      this.cmdPrint.Name = "cmdPrint";
      this.cmdPrint.Size = new System.Drawing.Size(170, 30);
      this.cmdPrint.TabIndex = 8;
      this.cmdPrint.Text = "Drucken";
      this.cmdPrint.UseVisualStyleBackColor = true;
      this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
      // 
      // chartPrint
      // 
      chartArea2.Name = "ChartArea1";
      this.chartPrint.ChartAreas.Add(chartArea2);
      legend2.Name = "Legend1";
      this.chartPrint.Legends.Add(legend2);
      this.chartPrint.Location = new System.Drawing.Point(714, 0);
      this.chartPrint.Name = "chartPrint";
      series2.ChartArea = "ChartArea1";
      series2.Legend = "Legend1";
      series2.Name = "Series1";
      this.chartPrint.Series.Add(series2);
      this.chartPrint.Size = new System.Drawing.Size(68, 42);
      this.chartPrint.TabIndex = 11;
      this.chartPrint.Text = "chart1";
      this.chartPrint.Visible = false;
      // 
      // pnlControls
      // 
      this.pnlControls.BackColor = System.Drawing.Color.White;
      this.pnlControls.Controls.Add(this.chkBlackWhite);
      this.pnlControls.Controls.Add(this.chkPointLabels);
      this.pnlControls.Controls.Add(this.chkFirstYear);
      this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlControls.Location = new System.Drawing.Point(10, 323);
      this.pnlControls.Name = "pnlControls";
      this.pnlControls.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.pnlControls.Size = new System.Drawing.Size(774, 26);
      this.pnlControls.TabIndex = 18;
      this.pnlControls.TabStop = true;
      // 
      // chkBlackWhite
      // 
      this.chkBlackWhite.AutoSize = true;
      this.chkBlackWhite.Dock = System.Windows.Forms.DockStyle.Left;
      this.chkBlackWhite.Location = new System.Drawing.Point(310, 0);
      this.chkBlackWhite.Name = "chkBlackWhite";
      this.chkBlackWhite.Padding = new System.Windows.Forms.Padding(0, 0, 19, 0);
      this.chkBlackWhite.Size = new System.Drawing.Size(155, 26);
      this.chkBlackWhite.TabIndex = 4;
      this.chkBlackWhite.Text = "Schwarz/Weiss-Modus";
      this.chkBlackWhite.UseVisualStyleBackColor = true;
      this.chkBlackWhite.CheckedChanged += new System.EventHandler(this.chkBlackWhite_CheckedChanged);
      // 
      // chkPointLabels
      // 
      this.chkPointLabels.AutoSize = true;
      this.chkPointLabels.Checked = true;
      this.chkPointLabels.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkPointLabels.Dock = System.Windows.Forms.DockStyle.Left;
      this.chkPointLabels.Location = new System.Drawing.Point(148, 0);
      this.chkPointLabels.Name = "chkPointLabels";
      this.chkPointLabels.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
      this.chkPointLabels.Size = new System.Drawing.Size(162, 26);
      this.chkPointLabels.TabIndex = 3;
      this.chkPointLabels.Text = "Werte in Grafik einblenden";
      this.chkPointLabels.UseVisualStyleBackColor = true;
      this.chkPointLabels.CheckedChanged += new System.EventHandler(this.chkPointLabels_CheckedChanged);
      // 
      // chkFirstYear
      // 
      this.chkFirstYear.AutoSize = true;
      this.chkFirstYear.Dock = System.Windows.Forms.DockStyle.Left;
      this.chkFirstYear.Location = new System.Drawing.Point(10, 0);
      this.chkFirstYear.Name = "chkFirstYear";
      this.chkFirstYear.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
      this.chkFirstYear.Size = new System.Drawing.Size(138, 26);
      this.chkFirstYear.TabIndex = 2;
      this.chkFirstYear.Text = "1. Jahr ausblenden    ";
      this.chkFirstYear.UseVisualStyleBackColor = true;
      this.chkFirstYear.CheckedChanged += new System.EventHandler(this.chkFirstYear_CheckedChanged);
      // 
      // cmdFullScreen
      // 
      this.cmdFullScreen.Location = new System.Drawing.Point(217, 10);
      this.cmdFullScreen.Margin = new System.Windows.Forms.Padding(0);
      this.cmdFullScreen.Name = "cmdFullScreen";
      this.cmdFullScreen.Size = new System.Drawing.Size(170, 30);
      this.cmdFullScreen.TabIndex = 6;
      this.cmdFullScreen.Text = "Grafik als Vollbild";
      this.cmdFullScreen.UseVisualStyleBackColor = true;
      this.cmdFullScreen.Click += new System.EventHandler(this.cmdFullScreen_Click);
      // 
      // pnlDockTop
      // 
      this.pnlDockTop.BackColor = System.Drawing.Color.WhiteSmoke;
      this.pnlDockTop.Controls.Add(this.tabChartStyle);
      this.pnlDockTop.Controls.Add(this.tabDia);
      this.pnlDockTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlDockTop.Location = new System.Drawing.Point(0, 0);
      this.pnlDockTop.Name = "pnlDockTop";
      this.pnlDockTop.Padding = new System.Windows.Forms.Padding(10, 10, 10, 3);
      this.pnlDockTop.Size = new System.Drawing.Size(794, 173);
      this.pnlDockTop.TabIndex = 21;
      this.pnlDockTop.TabStop = true;
      // 
      // pnlDockBottom
      // 
      this.pnlDockBottom.Controls.Add(this.cmdTest);
      this.pnlDockBottom.Controls.Add(this.cmdClipboard);
      this.pnlDockBottom.Controls.Add(this.cmdFullScreen);
      this.pnlDockBottom.Controls.Add(this.cmdClose);
      this.pnlDockBottom.Controls.Add(this.cmdPrint);
      this.pnlDockBottom.Controls.Add(this.chartPrint);
      this.pnlDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlDockBottom.Location = new System.Drawing.Point(0, 522);
      this.pnlDockBottom.Name = "pnlDockBottom";
      this.pnlDockBottom.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
      this.pnlDockBottom.Size = new System.Drawing.Size(794, 50);
      this.pnlDockBottom.TabIndex = 22;
      this.pnlDockBottom.TabStop = true;
      // 
      // cmdTest
      // 
      this.cmdTest.BackColor = System.Drawing.Color.DarkRed;
      this.cmdTest.Location = new System.Drawing.Point(193, 5);
      this.cmdTest.Name = "cmdTest";
      this.cmdTest.Size = new System.Drawing.Size(24, 44);
      this.cmdTest.TabIndex = 12;
      this.cmdTest.Text = "T";
      this.cmdTest.UseVisualStyleBackColor = false;
      this.cmdTest.Visible = false;
      this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
      // 
      // cmdClipboard
      // 
      this.cmdClipboard.Location = new System.Drawing.Point(412, 10);
      this.cmdClipboard.Margin = new System.Windows.Forms.Padding(0);
      this.cmdClipboard.Name = "cmdClipboard";
      this.cmdClipboard.Size = new System.Drawing.Size(170, 30);
      this.cmdClipboard.TabIndex = 7;
      this.cmdClipboard.Text = "Grafik in Zwischenablage";
      this.cmdClipboard.UseVisualStyleBackColor = true;
      this.cmdClipboard.Click += new System.EventHandler(this.cmdClipboard_Click);
      // 
      // pnlDockFill
      // 
      this.pnlDockFill.Controls.Add(this.flowPanel);
      this.pnlDockFill.Controls.Add(this.pnlControls);
      this.pnlDockFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlDockFill.Location = new System.Drawing.Point(0, 173);
      this.pnlDockFill.Name = "pnlDockFill";
      this.pnlDockFill.Padding = new System.Windows.Forms.Padding(10, 5, 10, 0);
      this.pnlDockFill.Size = new System.Drawing.Size(794, 349);
      this.pnlDockFill.TabIndex = 23;
      // 
      // FrmCharts
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.WhiteSmoke;
      this.ClientSize = new System.Drawing.Size(794, 572);
      this.Controls.Add(this.pnlDockFill);
      this.Controls.Add(this.pnlDockBottom);
      this.Controls.Add(this.pnlDockTop);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(800, 600);
      this.Name = "FrmCharts";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "MIBELIX-Optifi Grafik";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.FrmCharts_Load);
      this.tabDia.ResumeLayout(false);
      this.tpDiaEinzel.ResumeLayout(false);
      this.tpDiaKombi.ResumeLayout(false);
      this.tpDiaFremd.ResumeLayout(false);
      this.tpDiaRiester.ResumeLayout(false);
      this.tpVarianten.ResumeLayout(false);
      this.tpDiaKaufenMieten.ResumeLayout(false);
      this.tpDiaImmoGeld.ResumeLayout(false);
      this.tpStyleSaeule.ResumeLayout(false);
      this.tabChartStyle.ResumeLayout(false);
      this.tpStyleBalken.ResumeLayout(false);
      this.tpStyleLinie.ResumeLayout(false);
      this.tpStyleFlaeche.ResumeLayout(false);
      this.flowPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chartPrint)).EndInit();
      this.pnlControls.ResumeLayout(false);
      this.pnlControls.PerformLayout();
      this.pnlDockTop.ResumeLayout(false);
      this.pnlDockBottom.ResumeLayout(false);
      this.pnlDockFill.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
#endregion
  }
}
