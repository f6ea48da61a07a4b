/*
 * Holds freely defined, named data series for the Syleno diagram type. Series are created through
 * the factory methods and stored with addDataSeria, which keeps the names unique.
 * addDataPoints2Series copies the points of one stored series into a Chart Series.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;


namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerSyleno : DataContainerBase, IDataContainerSyleno
    {
        //Felder

        private List<DataItemSylenoSeria> _lstSerias = new List<DataItemSylenoSeria>();

        /// <summary>
        /// Kept separately from the base title; the ChartTitle setter updates both.
        /// </summary>
        private string _chartTitle = "";

        public List<DataItemSylenoSeria> Serias
        {
            get { return _lstSerias; }
        }

        public DataContainerSyleno()
            : base("", EnumDiagrammType.Syleno)
        {
        }

        public DataContainerSyleno(string chartTitle)
            : base(chartTitle, EnumDiagrammType.Syleno)
        {
            _chartTitle = chartTitle;
        }

        /// <summary>
        /// Only creates the series; it is stored only after addDataSeria.
        /// </summary>
        public DataItemSylenoSeria createDataSeria(string name, int color)
        {
            DataItemSylenoSeria seria = new DataItemSylenoSeria { SeriaName = name, ColorAsRgb = color };

            return seria;
        }

        public DataItemSylenoSeria createDataSeriaWithoutColor(string name)
        {
            // Puts int.MinValue into ColorAsRgb, where createDataSeria stores the given colour.
            DataItemSylenoSeria seria = new DataItemSylenoSeria { SeriaName = name, ColorAsRgb = int.MinValue };

            return seria;
        }

        public void addDataSeria(DataItemSylenoSeria seria)
        {
            // Spaces are appended until the name is unique, and the passed object itself is
            // renamed. Example: adding three series named "A" stores "A", "A " and "A  ".
            while (containsSeriaName(seria))
            {
                seria.SeriaName += " ";
            }

            _lstSerias.Add(seria);
        }

        /// <summary>
        /// Appends the points and keeps any points already in s. A point gets its own colour only
        /// if that colour is not Color.Empty; otherwise the Chart uses the series colour.
        /// </summary>
        public void addDataPoints2Series(Series s, DataItemSylenoSeria ds)
        {
            foreach (DataItemSylenoSeria.SylenoDataPoint dp in ds.DataPoints)
            {
                DataPoint point = new DataPoint(dp.xValue, dp.yValue);
                point.AxisLabel = dp.AxisLabel;

                if (!dp.Color.Equals(Color.Empty))
                {
                    point.Color = dp.Color;
                }

                s.Points.Add(point);
            }
        }

        //Properties /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ 

        public string ChartTitle
        {
            get { return _chartTitle; }
            set
            {
                _chartTitle = value;
                base.setChartTitle(_chartTitle);
            }
        }

        /// <summary>
        /// doppelte Seriennamen nicht erlaubt -> Leerzeichen wird am Serianamen drangehangen
        /// </summary>
        private bool containsSeriaName(DataItemSylenoSeria seria)
        {
            foreach (DataItemSylenoSeria item in _lstSerias)
            {
                if (item.SeriaName.Equals(seria.SeriaName))
                {
                    return true;
                }
            }
            return false;
        }


    }
}
