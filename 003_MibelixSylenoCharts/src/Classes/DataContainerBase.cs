/*
 * Keeps a per-year list of values for one chart and writes one chosen value per year into a chart
 * series, using the year as both X value and axis label. Derived containers set the title and
 * diagram type through the constructor and fill the list with items built by createYear.
 */
using Mibelix.Syleno.Charts.Enums;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System;

namespace Mibelix.Syleno.Charts.Classes
{
    public abstract partial class DataContainerBase
    {
        protected List<DataItemYear> _lstYears = new List<DataItemYear>();

        public EnumDiagrammType type { get; set; }
        public string chartTitle { get; set; }

        public DataContainerBase()
        {
        }

        public DataContainerBase(string chartTitle, EnumDiagrammType type)
        {
            this.chartTitle = chartTitle;
            this.type = type;
        }

        public void addDataPoints2Series(Series s, EnumDataContainerValues type)
        {
            // Sorts the shared list in place, so the stored order changes for later readers too;
            // points are then added in that order.
            _lstYears.Sort();
            for (int i = 0; i < _lstYears.Count; i++)
            {
                var year = _lstYears[i];
                var p = new DataPoint(year.Year, year.get(type));
                p.AxisLabel = year.Year.ToString();
                s.Points.Add(p);
            }
        }

        /// <summary>
        /// Only builds the item with its year set; it is not stored in the list here.
        /// </summary>
        public DataItemYear createYear(int year)
        {
            var item = new DataItemYear();
            item.Year = year;

            return item;
        }

        protected void setChartTitle(string title)
        {
            chartTitle = title;
        }
    }
}
