/*
 * Collects yearly interest, repayment and Riester subsidy values under a fixed title and diagram
 * type, using the year list inherited from DataContainerBase. Callers build each year with
 * createYear, fill it and append it with addYear. hasRiester then scans those years, and
 * createRandom can fill the list with test years instead.
 */
using System;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;
using System.Windows.Forms.DataVisualization.Charting;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// MB Riester Zins Tilgung
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBRiesterZinsTilgung : DataContainerBase, IDataContainerMBRiesterZinsTilgung
    {
        #region Constructor

        public DataContainerMBRiesterZinsTilgung()
            : base(
            "Ihr jährlicher Zins-/Tilgungsanteil und Ihre Wohnriester-Förderung",
            EnumDiagrammType.ModulBRiester2Zins2Tilgung)
        {

        }

        #endregion Constructor

        #region Methods



        /// <summary>
        /// Hat Riester in einem der Jahre.
        /// </summary>
        public bool hasRiester()
        {
            // Returns true as soon as one year holds a Riester value above 0 that is not
            // double.MaxValue. An empty list, or years without that value, give false.
            foreach (DataItemYear o in _lstYears)
                if (o.contains(EnumDataContainerValues.Riester) &&
                    (o.get(EnumDataContainerValues.Riester) > 0) &&
                    ((o.get(EnumDataContainerValues.Riester) != double.MaxValue)))
                    return true;

            return false;
        }

        /// <summary>
        /// Create Random.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random random = new Random(); //Für Testwerte
            // Appends count consecutive years starting at startYear, each with three values from
            // 100 to 499999. A count of 0 or less adds nothing.
            for (int i = startYear; i < (startYear + count); i++)
            {
                DataItemYear year = createYear(i);

                year.add(EnumDataContainerValues.Riester, random.Next(100, 500000));
                year.add(EnumDataContainerValues.Zinsen, random.Next(100, 500000));
                year.add(EnumDataContainerValues.Tilgung, random.Next(100, 500000));
                addYear(year);
            }
        }

        /// <summary>
        /// Reads and writes the inherited chartTitle field, which starts as the title passed to the
        /// base constructor.
        /// </summary>
        public string ChartTitel
        {
            get
            {
                return this.chartTitle;
            }
            set
            {
                this.chartTitle = value;
            }
        }
        #endregion Methods
    }
}
