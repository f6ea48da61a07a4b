/*
 * One freely defined data series of the Syleno chart: a name, a colour as OLE RGB value
 * (int.MinValue means none, so the chart picks one) and its points, each with its own optional
 * colour.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataItemSylenoSeria : IDataItemSylenoSeria
    {
        private List<SylenoDataPoint> _lstPoints = new List<SylenoDataPoint>();

        public string SeriaName { get; set; }
        public int ColorAsRgb { get; set; }

        /// <summary>
        /// Color.Empty when no colour was given, else the colour of ColorAsRgb.
        /// </summary>
        public Color Color
        {
            get { return ColorAsRgb == int.MinValue ? Color.Empty : ColorTranslator.FromOle(ColorAsRgb); }
        }

        public IEnumerable<SylenoDataPoint> DataPoints
        {
            get { return _lstPoints; }
        }

        public void addDataPoint(double xValue, double yValue, string AxisLabel)
        {
            _lstPoints.Add(new SylenoDataPoint { xValue = xValue, yValue = yValue, AxisLabel = AxisLabel, Color = Color.Empty });
        }

        public void addDataPointWithColor(double xValue, double yValue, string AxisLabel, int ColorAsRgb)
        {
            _lstPoints.Add(new SylenoDataPoint { xValue = xValue, yValue = yValue, AxisLabel = AxisLabel, Color = ColorTranslator.FromOle(ColorAsRgb) });
        }

        public class SylenoDataPoint
        {
            public double xValue { get; set; }
            public double yValue { get; set; }
            public string AxisLabel { get; set; }
            public Color Color { get; set; }
        }
    }
}
