/*
 * Stand-in for the chart elements of System.Windows.Forms.DataVisualization (Mono's assembly throws
 * NotImplementedException on every call): series and their points, chart areas with axes, legends
 * and titles, with only the members Mibelix.Syleno.Charts uses. Chart.cs draws them plainly.
 * Everything is [Serializable] because ChartSerializer saves and loads a chart as these objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Column, StackedColumn, Bar, StackedBar, Line, Spline, StepLine, Area, StackedArea, SplineArea, Pie }
    public enum ChartDashStyle { Solid }
    public enum GradientStyle { None, LeftRight }
    public enum LegendStyle { Table }
    public enum Docking { Bottom }
    public enum LabelMarkStyle { None }
    public enum SerializationContents { All }
    public enum ChartImageFormat { Png }
    public enum ChartElementType { Nothing, AxisLabels, AxisLabelImage }
    public enum AxisName { X, Y }

    /// <summary>"Name=Value, Name=Value" properties, as CustomProperties and the indexers use them.</summary>
    [Serializable]
    public class CustomPropertyBag
    {
        private readonly Dictionary<string, string> _props = new Dictionary<string, string>();

        public string CustomProperties
        {
            get { return string.Join(", ", _props.Select(p => p.Key + "=" + p.Value)); }
            set
            {
                _props.Clear();
                foreach (string part in (value ?? "").Split(','))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0) _props[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
                }
            }
        }

        public string this[string name]
        {
            get { string v; return _props.TryGetValue(name, out v) ? v : null; }
            set { _props[name] = value; }
        }
    }

    [Serializable]
    public class DataPoint : CustomPropertyBag
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; private set; }
        public double[] YValues { get; private set; }
        public string AxisLabel { get; set; } = "";
        /// <summary>Null until set; until then the point shows the series' label.</summary>
        public string Label { get; set; }
        public Color Color { get; set; } = Color.Empty;

        /// <summary>A text X value becomes the axis label and leaves the position as it was.</summary>
        public void SetValueXY(object xValue, params object[] yValue)
        {
            if (xValue is string)
            {
                AxisLabel = (string)xValue;
            }
            else
            {
                XValue = Convert.ToDouble(xValue, CultureInfo.InvariantCulture);
            }
            SetValueY(yValue);
        }

        public void SetValueY(params object[] yValue)
        {
            YValues = yValue.Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToArray();
        }
    }

    [Serializable]
    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>Replaces the points: one per X value, Y taken from the first Y list.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var ys = yValues[0].Cast<object>().ToList();
            int i = 0;
            foreach (object x in xValue)
            {
                var p = new DataPoint(0, 0);
                p.SetValueXY(x, ys[i++]);
                Add(p);
            }
        }
    }

    [Serializable]
    public class Series : CustomPropertyBag
    {
        public Series() : this("") { }
        public Series(string name) { Name = name; }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = Color.Empty;
        public ChartDashStyle BorderDashStyle { get; set; }
        public Color Color { get; set; } = Color.Empty;
        public Color BackSecondaryColor { get; set; } = Color.Empty;
        public GradientStyle BackGradientStyle { get; set; }
        public string Label { get; set; } = "";
        public string LabelFormat { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    [Serializable]
    public class SeriesCollection : Collection<Series>
    {
        public Series FindByName(string name)
        {
            return this.FirstOrDefault(s => s.Name == name);
        }

        public void SuspendUpdates() { }
        public void ResumeUpdates() { }
    }

    [Serializable]
    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; } = Color.Black;
    }

    [Serializable]
    public class LabelStyle
    {
        public string Format { get; set; } = "";
        public double Interval { get; set; }
        public bool Enabled { get; set; } = true;
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
    }

    [Serializable]
    public class CustomLabel
    {
        public object Tag { get; set; }
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public int RowIndex { get; set; }
        public string Text { get; set; } = "";
        public Color ForeColor { get; set; } = Color.Black;
        public LabelMarkStyle LabelMark { get; set; }
    }

    [Serializable]
    public class CustomLabelsCollection : Collection<CustomLabel> { }

    [Serializable]
    public class Axis
    {
        public string Title { get; set; } = "";
        public Color LineColor { get; set; } = Color.Black;
        public double Interval { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();
        /// <summary>Largest value of the scale, as the last scale calculation found it.</summary>
        public double Maximum { get; internal set; } = double.NaN;
        internal double Minimum = double.NaN, Step = 1;
    }

    [Serializable]
    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
    }

    [Serializable]
    public class ChartArea
    {
        [NonSerialized] internal Chart Owner;

        public ChartArea()
        {
            Axes = new[] { AxisX, AxisY };
        }

        public string Name { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis[] Axes { get; private set; }
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();

        public void RecalculateAxesScale()
        {
            if (Owner != null) Owner.CalculateScale(this);
        }
    }

    [Serializable]
    public class ChartAreaCollection : Collection<ChartArea>
    {
        [NonSerialized] internal Chart Owner;

        protected override void InsertItem(int index, ChartArea item)
        {
            item.Owner = Owner;
            base.InsertItem(index, item);
        }
    }

    [Serializable]
    public class LegendItem
    {
        public string Name { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Black;
        public int BorderWidth { get; set; } = 1;
    }

    [Serializable]
    public class LegendItemsCollection : Collection<LegendItem> { }

    [Serializable]
    public class Legend
    {
        public Legend() : this("") { }
        public Legend(string name) { Name = name; }

        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; }
        public LegendStyle LegendStyle { get; set; }
        public Docking Docking { get; set; }
        public StringAlignment Alignment { get; set; }
        public LegendItemsCollection CustomItems { get; } = new LegendItemsCollection();
    }

    [Serializable]
    public class LegendCollection : Collection<Legend> { }

    [Serializable]
    public class Title
    {
        public Title(string text) { Text = text; }

        public string Text { get; set; }
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
    }

    [Serializable]
    public class TitleCollection : Collection<Title> { }
}
