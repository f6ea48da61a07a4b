/*
 * Provides a clickable label tile with rounded corners that stands for either a diagram type or a
 * chart style: the constructor used stores that enum in Tag and picks the caption, and for styles
 * also a tooltip. The inner label fills the control, so its click, paint and mouse events drive
 * everything: a click colours it as selected and raises labelClicked, hovering an unselected tile
 * draws a rounded border, and enabling or disabling swaps the background. Owners read the choice
 * back through DiagrammType or StyleType, clear the selection through Selected, and may call
 * addRegionToCtl to clip the control to the rounded outline.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Controls
{
    public partial class LabelItem : UserControl
    {
        /// <summary>
        /// Handler signature for labelClicked; only the clicked tile is passed, with no event
        /// arguments.
        /// </summary>
        public delegate void ClickEventHandler(object sender);
        /// <summary>
        /// Raised after a click or setSelected has marked this tile selected, with the tile itself
        /// as sender.
        /// </summary>
        public event ClickEventHandler labelClicked;

        #region Variables
        /// <summary>
        /// Background of the inner label while selected; setShowNoModul replaces it.
        /// </summary>
        private Color _colSelected = Color.FromArgb(255, 232, 166);
        /// <summary>
        /// Background while enabled and not selected; isRed compares it against _colNoModul.
        /// </summary>
        private Color _colNormal = Color.WhiteSmoke;
        /// <summary>
        /// Background whenever the control is disabled, whatever the selection.
        /// </summary>
        private Color _colDisabled = Color.LightGray;
        /// <summary>
        /// Colour that setShowNoModul copies into both the normal and the selected background.
        /// </summary>
        private Color _colNoModul = Color.Salmon;
        /// <summary>
        /// Set by a click, setSelected or the Selected setter, and cleared only through Selected;
        /// it decides the background after re-enabling and suppresses the hover border.
        /// </summary>
        private Boolean _selected = false;
        /// <summary>
        /// True while the pointer is over the inner label; read by the paint handler.
        /// </summary>
        private Boolean _mouseEntered = false;
        /// <summary>
        /// Pen for the hover border drawn by paintBorder; setShowNoModul swaps it for a brown one.
        /// </summary>
        private Pen _p = new Pen(Color.FromArgb(211, 223, 239), 1);
        #endregion

        #region Constructor
        /// <summary>
        /// Builds a tile for a diagram type: the width comes from the caller and the height from
        /// parent, so every tile matches the parent's height, and the type is kept in Tag for
        /// DiagrammType.
        /// </summary>
        public LabelItem(EnumDiagrammType dia, int width, CtlFlow parent)
        {
            // InitializeComponent must run before init, which wires events on lblText and sets its
            // colour.
            InitializeComponent();
            init();
            this.Size = new Size(width, parent.Height);
            this.Tag = dia;
            // A type with no case here keeps the caption that InitializeComponent set.
            switch (dia)
            {
                case EnumDiagrammType.BruttoBelastung:
                    setText("Bruttobelastung / Monat");
                    break;

                case EnumDiagrammType.Nettobelastung:
                    setText("Nettobelastung / Monat");
                    break;

                case EnumDiagrammType.Nettoeinkommen:
                    setText("Nettoeinkommen / Monat");
                    break;

                case EnumDiagrammType.Steuervorteil:
                    setText("Steuervorteil / Jahr");
                    break;

                case EnumDiagrammType.Abschreibung:
                    setText("Abschreibung / Jahr");
                    break;

                case EnumDiagrammType.Gesamtzinsen:
                    setText("Gesamtzinsen / Jahr");
                    break;

                case EnumDiagrammType.Gesamttilgung:
                    setText("Gesamttilgung / Jahr");
                    break;

                case EnumDiagrammType.Gesamtausgaben:
                    setText("Gesamtausgaben für FM / Jahr");
                    break;

                case EnumDiagrammType.Restschuld:
                    setText("Restschuld /Jahresende");
                    break;

                case EnumDiagrammType.Objektwert:
                    setText("Objektwerte / Jahresende");
                    break;

                case EnumDiagrammType.BruttoBelastung2Nettobelastung:
                    setText("Bruttobelastung / Nettobelastung Monat");
                    break;

                case EnumDiagrammType.Nettoeinkommen2Bruttobelastung:
                    setText("Nettoeinkommen / Bruttobelastung Monat");
                    break;

                case EnumDiagrammType.Nettoeinkommen2Nettobelastung:
                    setText("Nettoeinkommen / Nettobelastung Monat");
                    break;

                case EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung:
                    setText("Nettoeinkommen Brutto- / Nettobelastung Monat");
                    break;

                case EnumDiagrammType.Gesamtbelastung2Zins2Tilgung:
                    setText("Gesamtbelastungen / Zins- / Tilgungsanteil Jahr");
                    break;

                case EnumDiagrammType.ModulBFinanzierungsbausteine:
                    setText("Finanzierungsbausteine");
                    break;
                    
                case EnumDiagrammType.ModulBVVObjektwerte2Nettoaufwand:
                    setText("Objektwert / Nettoaufwand");
                    break;
                    
                case EnumDiagrammType.ModulBVVBarwerte:
                    setText("Barwerte");
                    break;

                case EnumDiagrammType.ModulBVVObjektwert2Ausgaben2Einnahmen:
                    setText("Objektwert / Ausgaben / Einnahmen");
                    break;

                case EnumDiagrammType.ModulBRestschuld:
                    setText("Restschuld am Jahresende");
                    break;

                case EnumDiagrammType.ModulBRiester2Zins2Tilgung:
                    setText("Zins- / Tilgungsanteil / Riester jährlich");
                    break;

                case EnumDiagrammType.ModulBRiester2Gesamtbelastung:
                    setText("Riester / Gesamtbelastung jährlich");
                    break;

                case    EnumDiagrammType.ModulBRiester2GesamtaufwandAltogether:
                    setText("Riester / gesamter Aufwand");
                    break;

                case EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung:
                    setText("Gesamtbelastung / Zins- / Tilgungsanteil / Riester jährlich");
                    break;

                case EnumDiagrammType.ModulBRiesterLaufzeit:
                    setText("Laufzeitverkürzung durch Riester");
                    break;

                case EnumDiagrammType.ModulBAusgaben2Einnahmen:
                    setText("Ausgaben / Einnahmen jährlich");
                    break;

                case EnumDiagrammType.ModulBRestschuld2Immowert:
                    setText("Restschuld am Jahresende / Immobilienwert");
                    break;

                // The KM and IG variants share one caption; the tile still tells them apart
                // through Tag.
                case EnumDiagrammType.ModulBKMImmobilienwert2Kapitalvermoegen:
                case EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen:
                    setText("Immobilienwert und Kapitalvermögen");
                    break;

                case EnumDiagrammType.ModulBKMZuwachs:
                case EnumDiagrammType.ModulBIGZuwachs:
                    setText("Wertzuwachs");
                    break;

                case EnumDiagrammType.ModulBVVNettobelastung:
                    setText("Nettobelastung");
                    break;
                case EnumDiagrammType.ModulBRestschuldZibi:
                    setText("Entwicklung der Restschuld / Zinsbindung");
                    break;
            }
        }
        /// <summary>
        /// Runs the diagram-type constructor for size, Tag and events, then overwrites its caption
        /// with the given text while Tag still holds dia.
        /// </summary>
        public LabelItem(EnumDiagrammType dia, int width, CtlFlow parent, String text)
            : this(dia, width, parent)
        {
            setText(text);
        }
        /// <summary>
        /// Builds a tile for a chart style, storing the style in Tag for StyleType and giving each
        /// style a caption plus a tooltip on the inner label.
        /// </summary>
        public LabelItem(EnumChartStyles style, int width, CtlFlow parent)
        {
            InitializeComponent();
            // Clears the designer text first, so a style with no case ends up with an empty
            // caption.
            setText("");
            init();
            this.Size = new Size(width, parent.Height);
            this.Tag = style;
            switch (style)
            {
                // Some captions repeat across styles, such as Zylinder for both Saeule2DZylinder
                // and Balken2DZylinder; Tag still keeps them apart.
                case EnumChartStyles.Saeule2D: setText("Säule");
                    toolie.SetToolTip(lblText, "2D-Säule");
                    break;
                case EnumChartStyles.Saeule2DGestapelt:
                    setText("Gestapelte Säule");
                    toolie.SetToolTip(lblText, "Gestapelte 2D-Säule");
                    break;
                case EnumChartStyles.Saeule2DZylinder:
                    setText("Zylinder");
                    toolie.SetToolTip(lblText, "Zylinder");
                    break;
                case EnumChartStyles.Saeule2DZylinderGestapelt:
                    setText("Gestapelte Zylinder");
                    toolie.SetToolTip(lblText, "Gestapelte Zylinder");
                    break;
                case EnumChartStyles.Saeule3D:
                    setText("3D-Säule");
                    toolie.SetToolTip(lblText, "3D-Säule");
                    break;
                case EnumChartStyles.Saeule3DGestapelt:
                    setText("Gestapelte 3D-Säule");
                    toolie.SetToolTip(lblText, "Gestapelte 3D-Säule");
                    break;
                case EnumChartStyles.Saeule3DZylinder:
                    setText("3D-Zylinder");
                    toolie.SetToolTip(lblText, "3D-Zylinder");
                    break;
                case EnumChartStyles.Saeule3DZylinderGestapelt:
                    setText("Gestapelte 3D-Zylinder");
                    toolie.SetToolTip(lblText, "Gestapelte 3D-Zylinder");
                    break;
                case EnumChartStyles.Balken2D:
                    setText("Balken");
                    toolie.SetToolTip(lblText, "2D-Balken");
                    break;
                case EnumChartStyles.Balken2DGestapelt:
                    setText("Gestapelte Balken");
                    toolie.SetToolTip(lblText, "Gestapelte 2D-Balken");
                    break;
                case EnumChartStyles.Balken2DZylinder:
                    setText("Zylinder");
                    toolie.SetToolTip(lblText, "Zylinder");
                    break;
                case EnumChartStyles.Balken2DZylinderGestapelt:
                    setText("Gestapelte Zylinder");
                    toolie.SetToolTip(lblText, "Gestapelte Zylinder");
                    break;
                case EnumChartStyles.Balken3D:
                    setText("3D-Balken");
                    toolie.SetToolTip(lblText, "3D-Balken");
                    break;
                case EnumChartStyles.Balken3DGestapelt:
                    setText("Gestapelte 3D-Balken");
                    toolie.SetToolTip(lblText, "Gestapelte 3D-Balken");
                    break;
                case EnumChartStyles.Balken3DZylinder:
                    setText("3D-Zylinder");
                    toolie.SetToolTip(lblText, "3D-Zylinder");
                    break;
                case EnumChartStyles.Balken3DZylinderGestapelt:
                    setText("Gestapelte 3D-Zylinder");
                    toolie.SetToolTip(lblText, "Gestapelte 3D-Zylinder");
                    break;
                case EnumChartStyles.Linie2D:
                    setText("Linie");
                    toolie.SetToolTip(lblText, "2D-Linie");
                    break;
                case EnumChartStyles.Linie2DWelle:
                    setText("Welle");
                    toolie.SetToolTip(lblText, "2D-Welle");
                    break;
                case EnumChartStyles.Linie2DTreppe:
                    setText("Treppe");
                    toolie.SetToolTip(lblText, "2D-Treppe");
                    break;
                case EnumChartStyles.Linie3D:
                    setText("3D-Linie");
                    toolie.SetToolTip(lblText, "3D-Linie");
                    break;
                case EnumChartStyles.Linie3DWelle:
                    setText("3D-Welle");
                    toolie.SetToolTip(lblText, "3D-Welle");
                    break;
                case EnumChartStyles.Linie3DTreppe:
                    setText("3D-Treppe");
                    toolie.SetToolTip(lblText, "3D-Treppe");
                    break;
                case EnumChartStyles.Flaeche2D:
                    setText("Fläche");
                    toolie.SetToolTip(lblText, "2D-Fläche");
                    break;
                case EnumChartStyles.Flaeche2DGestapelt:
                    setText("Gestapelte Fläche");
                    toolie.SetToolTip(lblText, "Gestapelte 2D-Fläche");
                    break;
                case EnumChartStyles.Flaeche2DWelle:
                    setText("Welle");
                    toolie.SetToolTip(lblText, "Welle");
                    break;
                case EnumChartStyles.Flaeche3D:
                    setText("3D-Fläche");
                    toolie.SetToolTip(lblText, "3D-Fläche");
                    break;
                case EnumChartStyles.Flaeche3DGestapelt:
                    setText("Gestapelte 3D-Fläche");
                    toolie.SetToolTip(lblText, "Gestapelte 3D-Fläche");
                    break;
                case EnumChartStyles.Flaeche3DWelle:
                    setText("3D-Welle");
                    toolie.SetToolTip(lblText, "3D-Welle");
                    break;
            }
        }

        /// <summary>
        /// Shared by both constructors: hooks the event handlers and replaces the designer's
        /// background with the normal colour.
        /// </summary>
        private void init()
        {
            addEventHandler();
            lblText.BackColor = _colNormal;

        }
        #endregion

        /// <summary>
        /// Switches the tile to the no-module look: both backgrounds become _colNoModul and the
        /// hover pen turns brown. The label's current background is not repainted here; the new
        /// colour shows with the next click, Selected assignment or Enabled change.
        /// </summary>
        public void setShowNoModul()
        {
            _colNormal = _colNoModul;
            _colSelected = _colNoModul;
            _p.Dispose();
            _p = new Pen(Color.Brown, 1);
            
        }
        /// <summary>
        /// True once setShowNoModul has run, detected by the normal background having been
        /// replaced.
        /// </summary>
        public Boolean isRed()
        {
            return _colNormal == _colNoModul;
        }
        #region Methods
        /// <summary>
        /// Mouse and paint events are hooked on lblText rather than the control because the label
        /// is docked to fill it and receives all input; EnabledChanged comes from the control
        /// itself.
        /// </summary>
        private void addEventHandler()
        {
            lblText.Click += new EventHandler(lblText_Click);
            lblText.Paint += new PaintEventHandler(lblText_Paint);
            lblText.MouseEnter += new EventHandler(LabelItem_MouseEnter);
            lblText.MouseLeave += new EventHandler(LabelItem_MouseLeave);
            this.EnabledChanged += new EventHandler(LabelItem_EnabledChanged);
        }

        /// <summary>
        /// Clips the control to a rounded rectangle with corner radius 5. Each AddArc adds a
        /// 90-degree corner inside a 10 by 10 square, and the path joins consecutive arcs with
        /// straight edges. For a 106 by 105 client area the squares sit at (0,0), (96,0), (96,95)
        /// and (0,95). The outline is taken from the ClientRectangle at the time of the call, so a
        /// later resize keeps the old shape.
        /// </summary>
        public void addRegionToCtl()
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            float radius = 5.0F;
            Rectangle r = this.ClientRectangle;
            float d = radius + radius;
            RectangleF arc = new RectangleF(r.Location, new SizeF(d, d));
            path.AddArc(arc, 180, 90);
            // Moving the square's X, then Y, then X again walks it clockwise through the
            // top-right, bottom-right and bottom-left corners.
            arc.X = r.Right - d;
            path.AddArc(arc, 270, 90);
            arc.Y = r.Bottom - d;
            path.AddArc(arc, 0, 90);
            arc.X = r.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();

            System.Drawing.Region oldRegion = this.Region;
            this.Region = new System.Drawing.Region(path);
            path.Dispose();
            if (oldRegion != null)
                oldRegion.Dispose();
        }

        /// <summary>
        /// Sets the caption on the inner label; the three-argument constructor calls it a second
        /// time to override the caption chosen by the switch.
        /// </summary>
        public void setText(String text)
        {
            lblText.Text = text;
        }
        public void setFont(Font fnt)
        {
            lblText.Font = fnt;
        }
        /// <summary>
        /// Invoking the delegate with no subscribers would throw, hence the null check.
        /// </summary>
        protected virtual void raiseLabelClickedEvent()
        {
            if (labelClicked != null)
                labelClicked(this);
        }
        
        /// <summary>
        /// Draws the hover outline with _p along the same rounded shape as addRegionToCtl, inset by
        /// one pixel on each side. DrawArc leaves gaps between corners, so each straight edge gets
        /// its own DrawLine. For a 106 by 105 client the inset rectangle starts at (1,1) and is 104
        /// by 103, so the top edge runs from x 6 to 100 at y 1 and the right edge at x 105 from y 6
        /// to 99.
        /// </summary>
        private void paintBorder(Graphics g)
        {
            float radius = 5.0F;
            Rectangle r = this.ClientRectangle;
            r.Offset(1, 1);
            r.Width -= 2;
            r.Height -= 2;

            float d = radius + radius;
            RectangleF arc = new RectangleF(r.Location, new SizeF(d, d));

            g.DrawArc(_p, arc, 180, 90);
            g.DrawLine(_p, (float)(r.X + radius), (float)(r.Y), (float)(r.X + r.Width - radius), (float)(r.Y));

            arc.X = r.Right - d;
            g.DrawArc(_p, arc, 270, 90);
            arc.Y = r.Bottom - d;
            g.DrawLine(_p, (float)(r.Right), (float)(r.Y + radius), (float)(r.Right), (float)(r.Bottom - radius));

            g.DrawArc(_p, arc, 0, 90);
            arc.X = r.Left;
            g.DrawLine(_p, (float)(r.X + radius), (float)(r.Bottom), (float)(r.X + r.Width - radius), (float)(r.Bottom));

            g.DrawArc(_p, arc, 90, 90);
            g.DrawLine(_p, (float)(r.X), (float)(r.Top + radius), (float)(r.X), (float)(r.Bottom - radius));
        }
        #endregion

        #region Properties
        public Guid ID
        {
            get; set;
        }
        /// <summary>
        /// Unlike a click, assigning it never raises labelClicked, and assigning false is the only
        /// way to clear _selected. It ignores Enabled, so assigning it while disabled replaces the
        /// grey background.
        /// </summary>
        public Boolean Selected
        {
            set
            {
                if (value)
                    lblText.BackColor = _colSelected;
                else
                    lblText.BackColor = _colNormal;
                _selected = value;
            }
            get { return _selected; }
        }

        /// <summary>
        /// Selects the tile as a user click would, raising labelClicked, but only while the control
        /// is enabled; a disabled tile is left unchanged.
        /// </summary>
        public void setSelected()
        {
            if (this.Enabled)
                lblText_Click(null, null);
        }

        /// <summary>
        /// Unboxes Tag as set by the diagram-type constructors, so it is meaningful only for tiles
        /// built that way, just as StyleType is only for style tiles.
        /// </summary>
        public EnumDiagrammType DiagrammType
        {
            get { return (EnumDiagrammType)this.Tag; }
        }
        public EnumChartStyles StyleType
        {
            get { return (EnumChartStyles)this.Tag; }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Marks the tile selected before raising labelClicked, so subscribers already see Selected
        /// as true.
        /// </summary>
        private void lblText_Click(object sender, EventArgs e)
        {
            lblText.BackColor = _colSelected;
            this._selected = true;
            raiseLabelClickedEvent();
        }

        /// <summary>
        /// Invalidating makes lblText_Paint run again, which leaves out the hover border now that
        /// _mouseEntered is false.
        /// </summary>
        void LabelItem_MouseLeave(object sender, EventArgs e)
        {
            this._mouseEntered = false;
            lblText.Invalidate();
        }

        /// <summary>
        /// Requests a repaint so the hover border appears on an unselected tile.
        /// </summary>
        void LabelItem_MouseEnter(object sender, EventArgs e)
        {
            this._mouseEntered = true;
            lblText.Invalidate();
        }

        /// <summary>
        /// The border is drawn only while hovered and not selected; a selected tile shows just its
        /// background.
        /// </summary>
        private void lblText_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_mouseEntered && !_selected)
                paintBorder(e.Graphics);

        }
        /// <summary>
        /// Re-enabling restores the selected or normal background from _selected; disabling shows
        /// grey but keeps _selected, so the selection returns with the next enable.
        /// </summary>
        void LabelItem_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                lblText.BackColor = (this._selected ? _colSelected : _colNormal);

            }
            else
                lblText.BackColor = _colDisabled;

        }
        #endregion

        private void lblText_Click_1(object sender, EventArgs e)
        {

        }
    }
}
