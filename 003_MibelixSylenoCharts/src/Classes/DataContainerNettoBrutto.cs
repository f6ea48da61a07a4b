/*
 * Holds yearly values for monthly net income and gross burden for one chart, in the year list
 * inherited from DataContainerBase. Each year is built with createYear and appended through
 * addYear.
 */
using System;
using Mibelix.Syleno.Charts.Interfaces;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    /// <summary>
    /// MB Nettoeinkommen Bruttobelastung.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerNettoBrutto : DataContainerBase, IDataContainerNettoBrutto
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataContainerNettoBrutto()
            :
            base("Monatliches Nettoeinkommen/Bruttobelastung", EnumDiagrammType.Nettoeinkommen2Bruttobelastung)
        { }


        /// <summary>
        /// Test data: appends count years from startYear, with net income from 100 to 499 and
        /// burden from 100 to 1199, so the burden can exceed the income.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random random = new Random(); //Für Testwerte
            for (int i = startYear; i < (startYear + count); i++)
            {
                DataItemYear year = createYear(i);

                year.add(EnumDataContainerValues.Nettoeinkommen, random.Next(100, 500));
                year.add(EnumDataContainerValues.Bruttobelastung, random.Next(100, 1200));

                addYear(year);
            }
        }

        /// <summary>
        /// Exposes the inherited chartTitle field under this name.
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
    }
}
