/*
 * Shows a horizontal strip of items in a non-wrapping FlowLayoutPanel between two arrow
 * PictureBoxes. Resting the pointer on an arrow starts a timer that moves the panel's scroll
 * position 20 pixels every 80 ms until the pointer leaves. Items come in through Add; for
 * LabelItem items Add also hooks the click, and a click clears all selection flags, marks the
 * clicked item, stores it and raises selectionChanged. The panel's scrollbar is hidden in init and
 * again on every paint, and AllAdded arms a one-time invalidate of the panel for the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Properties;

namespace Mibelix.Syleno.Charts.Controls
{
    public class CtlFlow : UserControl
    {
        /// <summary>
        /// Pixels moved per timer tick; with the 80 ms interval set in init, holding the pointer on
        /// an arrow scrolls about 250 pixels per second.
        /// </summary>
        private const int _SCROLL_WIDTH = 20;

        private System.ComponentModel.IContainer components = null;

        private PictureBox picLeft;
        private PictureBox picRight;
        private FlowLayoutPanel flowPanel;
        private Timer timLeft;
        private Timer timRight;
        private ToolTip toolie;

        private Color _colLeave = Color.FromArgb(153, 180, 209);
        private Color _colEnter = Color.FromArgb(185, 209, 234);

        /// <summary>
        /// Set by AllAdded and cleared by the next Paint of the control, so each AllAdded call
        /// causes exactly one extra invalidate of the panel.
        /// </summary>
        private bool _firstPaint = false;

        /// <summary>
        /// Last item selected by a click or through SelectedControl; resetSelection clears the
        /// items' flags but leaves this field unchanged.
        /// </summary>
        private LabelItem _selectedItem = null;

        public delegate void SelectionChangedEventHandler(object sender);

        public event SelectionChangedEventHandler selectionChanged;

        public CtlFlow()
        {
            InitializeComponent();
            // init must run after InitializeComponent, because it configures the panel, timers and
            // arrows created there.
            init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowPanel = new FlowLayoutPanel();
            this.timLeft = new Timer(this.components);
            this.timRight = new Timer(this.components);
            this.toolie = new ToolTip(this.components);
            this.picRight = new PictureBox();
            this.picLeft = new PictureBox();
            ((ISupportInitialize)(this.picRight)).BeginInit();
            ((ISupportInitialize)(this.picLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // flowPanel
            // 
            this.flowPanel.AutoScroll = true;
            this.flowPanel.BackColor = Color.White;
            this.flowPanel.Dock = DockStyle.Fill;
            this.flowPanel.Location = new Point(40, 0);
            this.flowPanel.Margin = new Padding(0);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new Size(711, 95);
            this.flowPanel.TabIndex = 2;
            this.flowPanel.WrapContents = false;
            // 
            // picRight
            // 
            this.picRight.BackColor = Color.Transparent;
            this.picRight.BackgroundImage = Resources.tile_right_orange;
            this.picRight.Dock = DockStyle.Right;
            this.picRight.Image = Resources.picRight;
            this.picRight.Location = new Point(751, 0);
            this.picRight.Name = "picRight";
            this.picRight.Size = new Size(40, 95);
            this.picRight.SizeMode = PictureBoxSizeMode.Zoom;
            this.picRight.TabIndex = 1;
            this.picRight.TabStop = false;
            this.toolie.SetToolTip(this.picRight, "Bildlauf nach rechts");
            // 
            // picLeft
            // 
            this.picLeft.BackColor = Color.Transparent;
            this.picLeft.BackgroundImage = Resources.tile_left_orange;
            this.picLeft.Dock = DockStyle.Left;
            this.picLeft.Image = Resources.picLeft;
            this.picLeft.Location = new Point(0, 0);
            this.picLeft.Name = "picLeft";
            this.picLeft.Size = new Size(40, 95);
            this.picLeft.SizeMode = PictureBoxSizeMode.Zoom;
            this.picLeft.TabIndex = 0;
            this.picLeft.TabStop = false;
            this.toolie.SetToolTip(this.picLeft, "Bildlauf nach links");
            // 
            // CtlFlow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowPanel);
            this.Controls.Add(this.picRight);
            this.Controls.Add(this.picLeft);
            this.Margin = new Padding(0);
            this.Name = "CtlFlow";
            this.Size = new Size(791, 95);
            ((ISupportInitialize)(this.picRight)).EndInit();
            ((ISupportInitialize)(this.picLeft)).EndInit();
            this.ResumeLayout(false);
        }

        private void init()
        {
            picRight.BackgroundImage = Resources.tile_right_orange;
            picLeft.BackgroundImage = Resources.tile_left_orange;

            flowPanel.AutoScroll = true;
            // The scrollbar is hidden so that the arrows are the only visible way to scroll.
            flowPanel.HorizontalScroll.Visible = false;

            timLeft.Interval = 80;
            timRight.Interval = 80;

            picLeft.BackColor = _colLeave;
            picRight.BackColor = _colLeave;

            addEventHandler();
        }

        private void addEventHandler()
        {
            picLeft.MouseEnter += new EventHandler(picLeft_MouseEnter);
            picLeft.MouseLeave += new EventHandler(picLeft_MouseLeave);
            picRight.MouseEnter += new EventHandler(picRight_MouseEnter);
            picRight.MouseLeave += new EventHandler(picRight_MouseLeave);

            timLeft.Tick += new EventHandler(timLeft_Tick);
            timRight.Tick += new EventHandler(timRight_Tick);

            this.Paint += new PaintEventHandler(CtlFlow_Paint);
        }

        /// <summary>
        /// Finds ctl's index in the panel and assumes every item is as wide as ctl plus its
        /// horizontal margins. It then scrolls so ctl becomes the last fully visible item. Example:
        /// width 100 with margins 5 and 5 gives itemWidth 110, and a 711 pixel panel holds 6 whole
        /// items (integer division drops the partial one). Index 9 then gives 110 * (9 - 6 + 1) =
        /// 440.
        /// </summary>
        public void ScrollControlToVisible(Control ctl)
        {
            int position = -1;

            for (int i = 0; i < flowPanel.Controls.Count; i++)
            {
                if (flowPanel.Controls[i].Equals(ctl))
                {
                    position = i;
                    break;
                }
            }

            int itemWidth = ctl.Width + ctl.Margin.Left + ctl.Margin.Right;
            int visibleItemsCount = flowPanel.Width / itemWidth;

            int pos = itemWidth * (position - visibleItemsCount + 1);

            flowPanel.AutoScrollPosition = new Point(pos, 0);
        }

        /// <summary>
        /// Other controls are only placed in the panel and take part in neither selection nor the
        /// click event.
        /// </summary>
        public void Add(Control ctl)
        {
            flowPanel.Controls.Add(ctl);

            if (ctl is LabelItem)
            {
                ((LabelItem)ctl).addRegionToCtl();
                ((LabelItem)ctl).labelClicked += new LabelItem.ClickEventHandler(CtlFlow_labelClicked);
            }
        }

        /// <summary>
        /// Call after the last Add, so that the next Paint invalidates the panel once its items
        /// have been placed.
        /// </summary>
        public void AllAdded()
        {
            _firstPaint = true;
        }

        public Control getControl(int pos)
        {
            return flowPanel.Controls[pos];
        }

        /// <summary>
        /// Returns the first item whose StyleType matches, or null; panel children that are not
        /// LabelItems are skipped.
        /// </summary>
        public Control getControl(EnumChartStyles style)
        {
            foreach (LabelItem ctl in flowPanel.Controls.OfType<LabelItem>())
            {
                if (ctl.StyleType.Equals(style))
                {
                    return ctl;
                }
            }

            return null;
        }

        public Control getControl(EnumDiagrammType type)
        {
            foreach (LabelItem ctl in flowPanel.Controls.OfType<LabelItem>())
            {
                if (ctl.DiagrammType.Equals(type))
                {
                    return ctl;
                }
            }

            return null;
        }

        /// <summary>
        /// Only clears the flags: it neither changes _selectedItem nor raises selectionChanged.
        /// </summary>
        public void resetSelection()
        {
            foreach (Control ctl in flowPanel.Controls)
            {
                if (ctl is LabelItem)
                {
                    ((LabelItem)ctl).Selected = false;
                }
            }
        }

        /// <summary>
        /// Unlike a click, this neither updates _selectedItem nor raises selectionChanged.
        /// </summary>
        public void selectLabelItem(Control ctl)
        {
            if (ctl is LabelItem)
            {
                ((LabelItem)ctl).setSelected();
            }
        }

        public void removeControl(Control ctl)
        {
            // The Contains check turns removal of a control that is not in the panel into a no-op.
            if (flowPanel.Controls.Contains(ctl))
            {
                flowPanel.Controls.Remove(ctl);
            }
        }

        public int countItems()
        {
            return flowPanel.Controls.Count;
        }

        //Controller/EventHandler /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$

        private void timRight_Tick(object sender, EventArgs e)
        {
            // AutoScrollPosition reads back as a negative offset, so Math.Abs turns it into the
            // positive value the setter expects before the step is added. Example: a reading of
            // -60 becomes a setting of 80.
            flowPanel.AutoScrollPosition = new Point((Math.Abs(flowPanel.AutoScrollPosition.X) + _SCROLL_WIDTH), 0);
            scrollItems(_SCROLL_WIDTH);
        }

        private void timLeft_Tick(object sender, EventArgs e)
        {
            // Same conversion as the right timer, with the step subtracted. Example: a reading of
            // -60 becomes a setting of 40.
            flowPanel.AutoScrollPosition = new Point((Math.Abs(flowPanel.AutoScrollPosition.X) - _SCROLL_WIDTH), 0);
            scrollItems(-_SCROLL_WIDTH);
        }

        /// <summary>
        /// Mono moves the panel through AutoScrollPosition only while AutoScroll is on, and the paint
        /// switches it off to hide the scrollbar: there the items themselves move left by step (right
        /// when negative), no further than to the first item's start or the last item's end.
        /// </summary>
        private void scrollItems(int step)
        {
            if (Type.GetType("Mono.Runtime") == null || flowPanel.AutoScroll || flowPanel.Controls.Count == 0)
            {
                return;
            }
            Control first = flowPanel.Controls[0];
            Control last = flowPanel.Controls[flowPanel.Controls.Count - 1];
            int offset = first.Left - first.Margin.Left;
            int end = last.Right + last.Margin.Right - offset;
            int to = Math.Max(Math.Min(0, flowPanel.ClientSize.Width - end), Math.Min(0, offset - step));
            flowPanel.SuspendLayout();
            foreach (Control ctl in flowPanel.Controls)
            {
                ctl.Left += to - offset;
            }
            flowPanel.ResumeLayout(false);
        }

        private void picRight_MouseLeave(object sender, EventArgs e)
        {
            // Mono raises MouseLeave (and MouseEnter again) when the border set on MouseEnter
            // recreates the arrow's window under the pointer: that is no leave.
            if (picRight.Parent.RectangleToScreen(picRight.Bounds).Contains(Cursor.Position))
            {
                return;
            }
            picRight.BackColor = _colLeave;
            picRight.BorderStyle = BorderStyle.None;
            timRight.Enabled = false;
        }

        private void picRight_MouseEnter(object sender, EventArgs e)
        {
            picRight.BackColor = _colEnter;
            picRight.BorderStyle = BorderStyle.FixedSingle;
            // The timer runs only while the pointer is over the arrow; MouseLeave disables it
            // again.
            timRight.Enabled = true;
        }

        private void picLeft_MouseLeave(object sender, EventArgs e)
        {
            // Mono raises MouseLeave (and MouseEnter again) when the border set on MouseEnter
            // recreates the arrow's window under the pointer: that is no leave.
            if (picLeft.Parent.RectangleToScreen(picLeft.Bounds).Contains(Cursor.Position))
            {
                return;
            }
            picLeft.BackColor = _colLeave;
            picLeft.BorderStyle = BorderStyle.None;
            timLeft.Enabled = false;
        }

        private void picLeft_MouseEnter(object sender, EventArgs e)
        {

            flowPanel.AutoScroll = false;

            picLeft.BackColor = _colEnter;
            picLeft.BorderStyle = BorderStyle.FixedSingle;
            timLeft.Enabled = true;
        }

        private void CtlFlow_labelClicked(object sender)
        {
            // All flags are cleared first, so at most one item shows as selected after a click.
            resetSelection();

            if (sender is LabelItem)
            {
                ((LabelItem)sender).Selected = true;
                _selectedItem = (LabelItem)sender;
                raiseSelectionChangedEvent(_selectedItem);
            }
        }

        /// <summary>
        /// Runs on every paint of the control and switches AutoScroll off and the scrollbar to
        /// hidden each time, so the scrollbar stays hidden after layout changes.
        /// </summary>
        private void CtlFlow_Paint(object sender, PaintEventArgs e)
        {
            //Scrollbar wird ausgblendet.

            if (_firstPaint)
            {
                flowPanel.AutoScroll = false;
                flowPanel.HorizontalScroll.Visible = false;

                flowPanel.Invalidate();

                //Paint-Event wird von FlowLayoutPanel aufgerufen und Controls sind plaziert -> FirstFlag weg
                _firstPaint = false;
            }

            flowPanel.AutoScroll = false;
            flowPanel.HorizontalScroll.Visible = false;
        }

        //Events /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$

        protected virtual void raiseSelectionChangedEvent(Control ctl)
        {
            // With no subscribers the event is simply not raised.
            if (null != selectionChanged)
            {
                selectionChanged(ctl);
            }
        }

        //Properties /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ 

        public Control SelectedControl
        {
            get { return _selectedItem; }
            set
            {
                // A null value is ignored. Any other value must be a LabelItem because of the
                // cast. Unlike a click, other items' Selected flags are left as they are.
                if (null != value)
                {
                    _selectedItem = (LabelItem)value;
                    _selectedItem.Selected = true;
                    ScrollControlToVisible(_selectedItem);
                    raiseSelectionChangedEvent(_selectedItem);
                }
            }
        }

        public int ItemCount
        {
            get { return flowPanel.Controls.Count; }
        }
    }
}
