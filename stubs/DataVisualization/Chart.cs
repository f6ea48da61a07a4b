/*
 * Stand-in for the Chart control of System.Windows.Forms.DataVisualization (Mono's assembly throws
 * NotImplementedException on every call), with only the members Mibelix.Syleno.Charts uses. It
 * draws the series plainly: columns and bars (side by side or stacked, gradient, cylinder shading,
 * a simple depth for 3D), lines, splines, steps, areas and pies, with value and category axes,
 * grid, point labels, the custom axis labels, titles and legends. The same drawing serves the
 * screen, SaveImage, the printing manager and bitmaps made through PrintPaint. ChartSerializer
 * saves and loads the chart's elements with the BinaryFormatter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        private static readonly Color[] Palette =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75)
        };

        private readonly ChartAreaCollection _areas = new ChartAreaCollection();
        private readonly LegendCollection _legends = new LegendCollection();
        private readonly SeriesCollection _series = new SeriesCollection();
        private readonly TitleCollection _titles = new TitleCollection();
        private readonly List<KeyValuePair<RectangleF, CustomLabel>> _hits = new List<KeyValuePair<RectangleF, CustomLabel>>();
        private object _lastHit;
        /// <summary>Set whenever a caller reaches into the elements; the next idle time repaints.</summary>
        private bool _touched;

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            _areas.Owner = this;
            Printing = new PrintingManager(this);
            Serializer = new ChartSerializer(this);
            Application.Idle += OnIdle;
        }

        public ChartAreaCollection ChartAreas { get { _touched = true; return _areas; } }
        public LegendCollection Legends { get { _touched = true; return _legends; } }
        public SeriesCollection Series { get { _touched = true; return _series; } }
        public TitleCollection Titles { get { _touched = true; return _titles; } }
        public PrintingManager Printing { get; }
        public ChartSerializer Serializer { get; }

        public event EventHandler<ChartPaintEventArgs> PostPaint;
        public event EventHandler<ToolTipEventArgs> GetToolTipText;

        public void BeginInit() { }
        public void EndInit() { }

        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            using (var bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    Render(g, bmp.Width, bmp.Height, null);
                }
                bmp.Save(imageStream, ImageFormat.Png);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _hits.Clear();
            Render(e.Graphics, Width, Height, _hits);
            _touched = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CustomLabel hit = _hits.Where(h => h.Key.Contains(e.Location)).Select(h => h.Value).FirstOrDefault();
            if (hit != _lastHit && GetToolTipText != null)
            {
                GetToolTipText(this, new ToolTipEventArgs(e.X, e.Y, new HitTestResult(hit, hit == null ? ChartElementType.Nothing : ChartElementType.AxisLabels)));
            }
            _lastHit = hit;
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            if (_touched)
            {
                _touched = false;
                Invalidate();
            }
        }

        internal void Load(object[] state)
        {
            BackColor = (Color)state[0];
            _areas.Clear();
            _legends.Clear();
            _series.Clear();
            _titles.Clear();
            foreach (ChartArea a in (ChartArea[])state[1]) _areas.Add(a);
            foreach (Legend l in (Legend[])state[2]) _legends.Add(l);
            foreach (Series s in (Series[])state[3]) _series.Add(s);
            foreach (Title t in (Title[])state[4]) _titles.Add(t);
            Invalidate();
        }

        internal object[] Save()
        {
            return new object[] { BackColor, _areas.ToArray(), _legends.ToArray(), _series.ToArray(), _titles.ToArray() };
        }

        #region scale

        private static bool IsStacked(Series s)
        {
            return s.ChartType == SeriesChartType.StackedColumn || s.ChartType == SeriesChartType.StackedBar || s.ChartType == SeriesChartType.StackedArea;
        }

        private static bool IsColumn(Series s)
        {
            return s.ChartType == SeriesChartType.Column || s.ChartType == SeriesChartType.StackedColumn || s.ChartType == SeriesChartType.Bar || s.ChartType == SeriesChartType.StackedBar;
        }

        private static string StackKey(Series s)
        {
            return (s.ChartType == SeriesChartType.StackedArea ? "a:" : "c:") + s["StackedGroupName"];
        }

        /// <summary>Points are placed by their X value, or by their index when no point has one.</summary>
        private double Pos(Series s, int i)
        {
            bool indexed = _series.All(x => x.Points.All(p => p.XValue == 0));
            return indexed ? i + 1 : s.Points[i].XValue;
        }

        internal void CalculateScale(ChartArea area)
        {
            double lo = 0, hi = 0;
            var stacks = new Dictionary<string, double>();
            foreach (Series s in _series.Where(x => x.ChartType != SeriesChartType.Pie))
            {
                for (int i = 0; i < s.Points.Count; i++)
                {
                    double y = s.Points[i].YValues[0];
                    if (IsStacked(s))
                    {
                        string key = StackKey(s) + "|" + Pos(s, i) + "|" + (y < 0);
                        double b;
                        stacks.TryGetValue(key, out b);
                        y = stacks[key] = b + y;
                    }
                    lo = Math.Min(lo, y);
                    hi = Math.Max(hi, y);
                }
            }
            if (hi <= lo) hi = lo + 1;
            double raw = (hi - lo) / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), n = raw / mag;
            double step = (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
            area.AxisY.Minimum = Math.Floor(lo / step) * step;
            area.AxisY.Maximum = Math.Ceiling(hi / step) * step;
            area.AxisY.Step = step;
        }

        #endregion

        #region drawing

        private static Font Px(Font f)
        {
            return new Font(f.FontFamily, f.SizeInPoints * 96f / 72f, f.Style, GraphicsUnit.Pixel);
        }

        private static Color Shade(Color c, float f)
        {
            return Color.FromArgb(c.A, Math.Min(255, (int)(c.R * f)), Math.Min(255, (int)(c.G * f)), Math.Min(255, (int)(c.B * f)));
        }

        private static string Fmt(double v, string format)
        {
            if (string.IsNullOrEmpty(format)) return v.ToString(CultureInfo.CurrentCulture);
            return format.Contains("{0") ? string.Format(format, v) : v.ToString(format);
        }

        private static string LabelText(Series s, DataPoint p)
        {
            string t = p.Label ?? s.Label;
            if (string.IsNullOrEmpty(t)) return "";
            return Regex.Replace(t, @"#VALY?(\{([^}]*)\})?", m => Fmt(p.YValues[0], m.Groups[2].Success ? m.Groups[2].Value : s.LabelFormat));
        }

        private Color SeriesColor(Series s)
        {
            return s.Color.IsEmpty ? Palette[_series.IndexOf(s) % Palette.Length] : s.Color;
        }

        private Color PointColor(Series s, int i)
        {
            Color c = s.Points[i].Color;
            if (!c.IsEmpty) return c;
            return s.ChartType == SeriesChartType.Pie ? Palette[i % Palette.Length] : SeriesColor(s);
        }

        /// <summary>Draws the whole chart into a w×h box at the origin of g.</summary>
        internal void Render(Graphics g, float w, float h, List<KeyValuePair<RectangleF, CustomLabel>> hits)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var b = new SolidBrush(BackColor)) g.FillRectangle(b, 0, 0, w, h);
            if (_areas.Count == 0) return;
            ChartArea area = _areas[0];
            var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            float top = 6;
            foreach (Title t in _titles)
            {
                using (Font f = Px(t.Font))
                {
                    SizeF sz = g.MeasureString(t.Text, f, (int)w);
                    g.DrawString(t.Text, f, Brushes.Black, new RectangleF(0, top, w, sz.Height), center);
                    top += sz.Height + 4;
                }
            }
            using (Font f = Px(area.AxisX.LabelStyle.Font))
            {
                float bottom = DrawLegends(g, w, h - 6, f);
                Series pie = _series.FirstOrDefault(s => s.ChartType == SeriesChartType.Pie);
                Func<double, float> cat = x => 0, val = y => 0;
                bool bars = _series.Any(s => s.ChartType == SeriesChartType.Bar || s.ChartType == SeriesChartType.StackedBar);
                if (pie != null)
                {
                    DrawPie(g, pie, new RectangleF(10, top, w - 20, bottom - top), f);
                }
                else
                {
                    DrawAxesAndSeries(g, area, new RectangleF(8, top + 8, w - 24, bottom - top - 14), f, bars, hits, out cat, out val);
                }
                if (PostPaint != null) PostPaint(this, new ChartPaintEventArgs(new ChartGraphics(g, w, h, cat, val, bars)));
            }
        }

        private float DrawLegends(Graphics g, float w, float bottom, Font f)
        {
            var boxes = new List<KeyValuePair<Legend, List<KeyValuePair<string, Color>>>>();
            for (int i = 0; i < _legends.Count; i++)
            {
                Legend lg = _legends[i];
                if (!lg.Enabled) continue;
                var items = new List<KeyValuePair<string, Color>>();
                if (i == 0)
                {
                    Series pie = _series.FirstOrDefault(s => s.ChartType == SeriesChartType.Pie);
                    if (pie != null)
                        items.AddRange(pie.Points.Select((p, j) => new KeyValuePair<string, Color>(p.AxisLabel, PointColor(pie, j))));
                    else
                        items.AddRange(_series.Where(s => s.IsVisibleInLegend).Select(s => new KeyValuePair<string, Color>(s.Name, SeriesColor(s))));
                }
                items.AddRange(lg.CustomItems.Select(it => new KeyValuePair<string, Color>(it.Name, it.Color)));
                if (items.Count > 0) boxes.Add(new KeyValuePair<Legend, List<KeyValuePair<string, Color>>>(lg, items));
            }
            float y = bottom, rowH = f.Height + 6;
            for (int b = boxes.Count - 1; b >= 0; b--)
            {
                var rows = new List<List<KeyValuePair<string, Color>>> { new List<KeyValuePair<string, Color>>() };
                var widths = new List<float> { 0 };
                foreach (var it in boxes[b].Value)
                {
                    float iw = 24 + g.MeasureString(it.Key, f).Width;
                    if (widths[widths.Count - 1] + iw > w - 20 && rows[rows.Count - 1].Count > 0)
                    {
                        rows.Add(new List<KeyValuePair<string, Color>>());
                        widths.Add(0);
                    }
                    rows[rows.Count - 1].Add(it);
                    widths[widths.Count - 1] += iw;
                }
                float boxW = widths.Max() + 10, boxH = rows.Count * rowH + 4;
                y -= boxH;
                var box = new RectangleF((w - boxW) / 2, y, boxW, boxH);
                Legend lg = boxes[b].Key;
                if (!lg.BackColor.IsEmpty) using (var br = new SolidBrush(lg.BackColor)) g.FillRectangle(br, box);
                if (!lg.BorderColor.IsEmpty) using (var p = new Pen(lg.BorderColor, lg.BorderWidth)) g.DrawRectangle(p, box.X, box.Y, box.Width, box.Height);
                for (int r = 0; r < rows.Count; r++)
                {
                    float x = (w - widths[r]) / 2, ry = y + 2 + r * rowH;
                    foreach (var it in rows[r])
                    {
                        if (!it.Value.IsEmpty) using (var br = new SolidBrush(it.Value)) g.FillRectangle(br, x, ry + rowH / 2 - 5, 14, 10);
                        g.DrawString(it.Key, f, Brushes.Black, x + 18, ry + 3);
                        x += 24 + g.MeasureString(it.Key, f).Width;
                    }
                }
                y -= 4;
            }
            return y;
        }

        private void DrawPie(Graphics g, Series s, RectangleF box, Font f)
        {
            double total = s.Points.Sum(p => Math.Abs(p.YValues[0]));
            bool labels = s["PieLabelStyle"] != "Disabled";
            float r = Math.Max(10, Math.Min(box.Width, box.Height) / 2 - (labels ? 2 * f.Height + 10 : 10));
            float cx = box.X + box.Width / 2, cy = box.Y + box.Height / 2, start = -90;
            Color lineColor = s["PieLineColor"] == null ? Color.Black : Color.FromName(s["PieLineColor"]);
            for (int i = 0; i < s.Points.Count; i++)
            {
                DataPoint p = s.Points[i];
                float sweep = total > 0 ? (float)(Math.Abs(p.YValues[0]) / total * 360) : 0;
                double mid = (start + sweep / 2) * Math.PI / 180;
                float off = p["Exploded"] == "true" ? r * 0.1f : 0;
                float px = cx + (float)Math.Cos(mid) * off, py = cy + (float)Math.Sin(mid) * off;
                using (var br = new SolidBrush(PointColor(s, i))) g.FillPie(br, px - r, py - r, 2 * r, 2 * r, start, sweep);
                g.DrawPie(Pens.White, px - r, py - r, 2 * r, 2 * r, start, sweep);
                string text = LabelText(s, p);
                if (labels && text.Length > 0)
                {
                    float ex = px + (float)Math.Cos(mid) * r, ey = py + (float)Math.Sin(mid) * r;
                    float lx = px + (float)Math.Cos(mid) * (r + 14), ly = py + (float)Math.Sin(mid) * (r + 14);
                    using (var pen = new Pen(lineColor)) g.DrawLine(pen, ex, ey, lx, ly);
                    SizeF sz = g.MeasureString(text, f);
                    g.DrawString(text, f, Brushes.Black, Math.Cos(mid) >= 0 ? lx + 2 : lx - sz.Width - 2, ly - sz.Height / 2);
                }
                start += sweep;
            }
        }

        private void DrawAxesAndSeries(Graphics g, ChartArea area, RectangleF box, Font f, bool bars,
            List<KeyValuePair<RectangleF, CustomLabel>> hits, out Func<double, float> cat, out Func<double, float> val)
        {
            Axis ax = area.AxisX, ay = area.AxisY;
            CalculateScale(area);
            double ymin = ay.Minimum, ymax = ay.Maximum, step = ay.Step;
            var cats = new SortedDictionary<double, string>();
            foreach (Series s in _series)
            {
                for (int i = 0; i < s.Points.Count; i++)
                {
                    double x = Pos(s, i);
                    string l;
                    if (!cats.TryGetValue(x, out l) || l.Trim().Length == 0) cats[x] = s.Points[i].AxisLabel ?? "";
                }
            }
            double xmin = cats.Count > 0 ? cats.Keys.First() - 0.5 : 0, xmax = cats.Count > 0 ? cats.Keys.Last() + 0.5 : 1;
            var catText = cats.ToDictionary(c => c.Key, c => c.Value.Length > 0 ? c.Value : c.Key.ToString(CultureInfo.CurrentCulture));
            var valText = new List<KeyValuePair<double, string>>();
            for (double v = ymin; v <= ymax + step / 2; v += step) valText.Add(new KeyValuePair<double, string>(v, Fmt(v, ay.LabelStyle.Format)));
            float valW = valText.Max(v => g.MeasureString(v.Value, f).Width);
            float catW = catText.Count > 0 ? catText.Values.Max(t => g.MeasureString(t, f).Width) : 0;
            bool customs = ax.CustomLabels.Count > 0 && !bars;
            float lh = f.Height + 4;
            RectangleF plot = bars
                ? RectangleF.FromLTRB(box.Left + catW + 6, box.Top, box.Right, box.Bottom - lh)
                : RectangleF.FromLTRB(box.Left + valW + 6, box.Top, box.Right, box.Bottom - (ax.LabelStyle.Enabled ? lh : 0) - (customs ? lh : 0) - (ax.Title.Length > 0 ? lh : 0));
            if (plot.Width < 10 || plot.Height < 10) { cat = val = v => 0; return; }
            Func<double, float> c, v2;
            if (bars)
            {
                c = x => plot.Bottom - (float)((x - xmin) / (xmax - xmin)) * plot.Height;
                v2 = y => plot.Left + (float)((y - ymin) / (ymax - ymin)) * plot.Width;
            }
            else
            {
                c = x => plot.Left + (float)((x - xmin) / (xmax - xmin)) * plot.Width;
                v2 = y => plot.Bottom - (float)((y - ymin) / (ymax - ymin)) * plot.Height;
            }
            cat = c;
            val = v2;
            if (!area.BackColor.IsEmpty) using (var br = new SolidBrush(area.BackColor)) g.FillRectangle(br, plot);
            var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
            // value axis: grid lines and labels
            using (var grid = new Pen(ay.MajorGrid.LineColor))
            {
                foreach (var t in valText)
                {
                    float p = v2(t.Key);
                    if (bars)
                    {
                        if (ay.MajorGrid.Enabled) g.DrawLine(grid, p, plot.Top, p, plot.Bottom);
                        g.DrawString(t.Value, f, Brushes.Black, new RectangleF(p - 60, plot.Bottom + 2, 120, lh), center);
                    }
                    else
                    {
                        if (ay.MajorGrid.Enabled) g.DrawLine(grid, plot.Left, p, plot.Right, p);
                        g.DrawString(t.Value, f, Brushes.Black, new RectangleF(box.Left, p - lh / 2, valW + 2, lh), right);
                    }
                }
            }
            // category axis: labels every n-th category, so that they don't overlap
            float slotPx = cats.Count > 0 ? Math.Abs(c(1) - c(0)) : 1;
            int every = Math.Max(Math.Max(1, (int)ax.LabelStyle.Interval), bars ? (int)Math.Ceiling((f.Height + 2) / slotPx) : (int)Math.Ceiling((catW + 6) / slotPx));
            int k = 0;
            using (var grid = new Pen(ax.MajorGrid.LineColor))
            {
                foreach (var t in catText)
                {
                    float p = c(t.Key);
                    if (ax.MajorGrid.Enabled) g.DrawLine(grid, bars ? plot.Left : p, bars ? p : plot.Top, bars ? plot.Right : p, bars ? p : plot.Bottom);
                    if (ax.LabelStyle.Enabled && k++ % every == 0)
                    {
                        if (bars) g.DrawString(t.Value, f, Brushes.Black, new RectangleF(box.Left, p - lh / 2, catW + 4, lh), right);
                        else g.DrawString(t.Value, f, Brushes.Black, new RectangleF(p - slotPx * every / 2, plot.Bottom + 3, slotPx * every, lh), center);
                    }
                }
            }
            float below = plot.Bottom + (ax.LabelStyle.Enabled ? lh : 0);
            if (customs)
            {
                foreach (CustomLabel cl in ax.CustomLabels)
                {
                    float p = c((cl.FromPosition + cl.ToPosition) / 2);
                    SizeF sz = g.MeasureString(cl.Text, f);
                    var r = new RectangleF(p - sz.Width / 2, below + 2, sz.Width, sz.Height);
                    using (var br = new SolidBrush(cl.ForeColor)) g.DrawString(cl.Text, f, br, r.Location);
                    if (hits != null) hits.Add(new KeyValuePair<RectangleF, CustomLabel>(r, cl));
                }
                below += lh;
            }
            if (ax.Title.Length > 0) g.DrawString(ax.Title, f, Brushes.Black, new RectangleF(plot.Left, below + 2, plot.Width, lh), center);
            DrawSeries(g, area, f, bars, c, v2);
            using (var pen = new Pen(ay.LineColor)) g.DrawLine(pen, plot.Left, bars ? plot.Bottom : plot.Top, bars ? plot.Right : plot.Left, plot.Bottom);
            using (var pen = new Pen(ax.LineColor))
            {
                float zero = v2(Math.Max(ymin, Math.Min(ymax, 0)));
                if (bars) g.DrawLine(pen, zero, plot.Top, zero, plot.Bottom);
                else g.DrawLine(pen, plot.Left, zero, plot.Right, zero);
            }
        }

        private void DrawSeries(Graphics g, ChartArea area, Font f, bool bars, Func<double, float> c, Func<double, float> v)
        {
            bool is3D = area.Area3DStyle.Enable3D;
            var slots = new List<string>();
            foreach (Series s in _series.Where(IsColumn))
            {
                string key = IsStacked(s) ? StackKey(s) : "n:" + _series.IndexOf(s);
                if (!slots.Contains(key)) slots.Add(key);
            }
            double slotW = 0.8 / Math.Max(1, slots.Count);
            var stacks = new Dictionary<string, double>();
            var labels = new List<KeyValuePair<PointF, string>>();
            foreach (Series s in _series)
            {
                int n = s.Points.Count;
                Func<int, double> x = i => Pos(s, i), y = i => s.Points[i].YValues[0];
                if (IsColumn(s))
                {
                    string key = IsStacked(s) ? StackKey(s) : "n:" + _series.IndexOf(s);
                    int slot = slots.IndexOf(key);
                    for (int i = 0; i < n; i++)
                    {
                        double x0 = x(i) - 0.4 + slot * slotW, b = 0;
                        if (IsStacked(s))
                        {
                            string sk = key + "|" + x(i) + "|" + (y(i) < 0);
                            stacks.TryGetValue(sk, out b);
                            stacks[sk] = b + y(i);
                        }
                        float c0 = c(x0), c1 = c(x0 + slotW), v0 = v(b), v1 = v(b + y(i));
                        RectangleF r = bars
                            ? RectangleF.FromLTRB(Math.Min(v0, v1), Math.Min(c0, c1), Math.Max(v0, v1), Math.Max(c0, c1))
                            : RectangleF.FromLTRB(Math.Min(c0, c1), Math.Min(v0, v1), Math.Max(c0, c1), Math.Max(v0, v1));
                        FillBar(g, s, i, r, bars, is3D);
                        PointF lp = IsStacked(s) ? new PointF(r.X + r.Width / 2, r.Y + r.Height / 2)
                            : bars ? new PointF(r.Right + 4, r.Y + r.Height / 2) : new PointF(r.X + r.Width / 2, r.Top - f.Height / 2 - 2);
                        labels.Add(new KeyValuePair<PointF, string>(lp, LabelText(s, s.Points[i])));
                    }
                    continue;
                }
                if (n == 0) continue;
                bool area2 = s.ChartType == SeriesChartType.Area || s.ChartType == SeriesChartType.SplineArea || s.ChartType == SeriesChartType.StackedArea;
                var bases = new double[n];
                var tops = new double[n];
                for (int i = 0; i < n; i++)
                {
                    tops[i] = y(i);
                    if (s.ChartType == SeriesChartType.StackedArea)
                    {
                        string sk = StackKey(s) + "|" + x(i);
                        stacks.TryGetValue(sk, out bases[i]);
                        tops[i] = stacks[sk] = bases[i] + y(i);
                    }
                }
                Func<int, double, PointF> pt = (i, val) => bars ? new PointF(v(val), c(x(i))) : new PointF(c(x(i)), v(val));
                var line = Enumerable.Range(0, n).Select(i => pt(i, tops[i])).ToList();
                if (s.ChartType == SeriesChartType.StepLine)
                {
                    for (int i = n - 1; i > 0; i--) line.Insert(i, pt(i, tops[i - 1]));
                }
                Color color = SeriesColor(s);
                bool curve = (s.ChartType == SeriesChartType.Spline || s.ChartType == SeriesChartType.SplineArea) && n > 2;
                using (var path = new GraphicsPath())
                {
                    if (curve) path.AddCurve(line.ToArray(), 0.5f);
                    else if (n > 1) path.AddLines(line.ToArray());
                    if (area2 && n > 1)
                    {
                        path.AddLines(Enumerable.Range(0, n).Reverse().Select(i => pt(i, bases[i])).ToArray());
                        path.CloseFigure();
                        using (var br = new SolidBrush(color)) g.FillPath(br, path);
                        using (var pen = new Pen(Color.FromArgb(255, color), 1)) g.DrawPath(pen, path);
                    }
                    else if (n > 1)
                    {
                        using (var pen = new Pen(color, s.BorderWidth + (is3D ? 2 : 0))) g.DrawPath(pen, path);
                    }
                    else
                    {
                        using (var br = new SolidBrush(color)) g.FillEllipse(br, line[0].X - 3, line[0].Y - 3, 6, 6);
                    }
                }
                for (int i = 0; i < n; i++)
                {
                    PointF p = pt(i, tops[i]);
                    labels.Add(new KeyValuePair<PointF, string>(new PointF(p.X, p.Y - f.Height / 2 - 3), LabelText(s, s.Points[i])));
                }
            }
            var mid = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            foreach (var l in labels.Where(l => l.Value.Length > 0))
            {
                g.DrawString(l.Value, f, Brushes.Black, l.Key, mid);
            }
        }

        private void FillBar(Graphics g, Series s, int i, RectangleF r, bool bars, bool is3D)
        {
            Color c = PointColor(s, i);
            if (is3D)
            {
                const float d = 7;
                using (var br = new SolidBrush(Shade(c, 1.2f)))
                    g.FillPolygon(br, new[] { new PointF(r.Left, r.Top), new PointF(r.Left + d, r.Top - d), new PointF(r.Right + d, r.Top - d), new PointF(r.Right, r.Top) });
                using (var br = new SolidBrush(Shade(c, 0.7f)))
                    g.FillPolygon(br, new[] { new PointF(r.Right, r.Top), new PointF(r.Right + d, r.Top - d), new PointF(r.Right + d, r.Bottom - d), new PointF(r.Right, r.Bottom) });
            }
            Brush brush;
            if (r.Width < 1 || r.Height < 1)
            {
                brush = new SolidBrush(c);
            }
            else if (s["DrawingStyle"] == "Cylinder")
            {
                var lg = new LinearGradientBrush(r, c, c, bars ? 90f : 0f);
                lg.InterpolationColors = new ColorBlend { Colors = new[] { Shade(c, 0.6f), Shade(c, 1.3f), Shade(c, 0.6f) }, Positions = new[] { 0f, 0.4f, 1f } };
                brush = lg;
            }
            else if (s.BackGradientStyle == GradientStyle.LeftRight && !s.BackSecondaryColor.IsEmpty && s.Points[i].Color.IsEmpty)
            {
                brush = new LinearGradientBrush(r, c, s.BackSecondaryColor, 0f);
            }
            else
            {
                brush = new SolidBrush(c);
            }
            using (brush) g.FillRectangle(brush, r);
            if (!s.BorderColor.IsEmpty && s.BorderWidth > 0)
            {
                using (var pen = new Pen(s.BorderColor, s.BorderWidth)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        #endregion
    }

    /// <summary>Prints the chart and draws it into any graphics, scaled to the target's resolution.</summary>
    public class PrintingManager
    {
        private readonly Chart _chart;
        private PrintDocument _doc;
        /// <summary>True while the document prints: PrintPaint then gets printer graphics.</summary>
        private bool _printing;

        internal PrintingManager(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>Until a caller sets its own, a document that prints the chart into the margins.</summary>
        public PrintDocument PrintDocument
        {
            get
            {
                if (_doc == null)
                {
                    PrintDocument = new PrintDocument();
                    _doc.PrintPage += (s, e) => PrintPaint(e.Graphics, e.MarginBounds);
                }
                return _doc;
            }
            set
            {
                _doc = value;
                _doc.BeginPrint += (s, e) => _printing = true;
                _doc.EndPrint += (s, e) => _printing = false;
            }
        }

        /// <summary>
        /// On a bitmap the chart is laid out at 96 dpi and scaled up to the bitmap's resolution; on a
        /// printer (page units of 1/100 inch) it is drawn at twice that resolution and put on the page.
        /// </summary>
        public void PrintPaint(Graphics graphics, Rectangle position)
        {
            if (!_printing)
            {
                float scale = graphics.DpiX / 96f;
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(position.X, position.Y);
                graphics.ScaleTransform(scale, scale);
                _chart.Render(graphics, position.Width / scale, position.Height / scale, null);
                graphics.Restore(state);
            }
            else
            {
                using (var bmp = new Bitmap(position.Width * 2, position.Height * 2))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.ScaleTransform(2, 2);
                        _chart.Render(g, position.Width, position.Height, null);
                    }
                    graphics.DrawImage(bmp, position);
                }
            }
        }

        public void Print(bool showPrintDialog)
        {
            if (showPrintDialog)
            {
                using (var dlg = new PrintDialog { Document = PrintDocument })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                }
            }
            PrintDocument.Print();
        }

        public void PrintPreview()
        {
            using (var dlg = new PrintPreviewDialog { Document = PrintDocument })
            {
                dlg.ShowDialog();
            }
        }
    }

    public class ChartSerializer
    {
        private readonly Chart _chart;

        internal ChartSerializer(Chart chart)
        {
            _chart = chart;
        }

        public SerializationContents Content { get; set; }

        public void Save(Stream stream)
        {
            new BinaryFormatter().Serialize(stream, _chart.Save());
        }

        public void Load(Stream stream)
        {
            _chart.Load((object[])new BinaryFormatter().Deserialize(stream));
        }
    }

    /// <summary>Maps axis values of the chart just drawn to relative (percent) and absolute positions.</summary>
    public class ChartGraphics
    {
        private readonly float _w, _h;
        private readonly Func<double, float> _cat, _val;
        private readonly bool _bars;

        internal ChartGraphics(Graphics g, float w, float h, Func<double, float> cat, Func<double, float> val, bool bars)
        {
            Graphics = g;
            _w = w;
            _h = h;
            _cat = cat;
            _val = val;
            _bars = bars;
        }

        public Graphics Graphics { get; }

        public double GetPositionFromAxis(string chartAreaName, AxisName axis, double axisValue)
        {
            bool horizontal = (axis == AxisName.X) != _bars;
            return (axis == AxisName.X ? _cat(axisValue) : _val(axisValue)) * 100 / (horizontal ? _w : _h);
        }

        public PointF GetAbsolutePoint(PointF point)
        {
            return new PointF(point.X * _w / 100, point.Y * _h / 100);
        }
    }

    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs(ChartGraphics chartGraphics)
        {
            ChartGraphics = chartGraphics;
        }

        public ChartGraphics ChartGraphics { get; }
    }

    public class HitTestResult
    {
        internal HitTestResult(object obj, ChartElementType type)
        {
            Object = obj;
            ChartElementType = type;
        }

        public object Object { get; }
        public ChartElementType ChartElementType { get; }
    }

    public class ToolTipEventArgs : EventArgs
    {
        internal ToolTipEventArgs(int x, int y, HitTestResult result)
        {
            X = x;
            Y = y;
            HitTestResult = result;
        }

        public int X { get; }
        public int Y { get; }
        public HitTestResult HitTestResult { get; }
    }
}
