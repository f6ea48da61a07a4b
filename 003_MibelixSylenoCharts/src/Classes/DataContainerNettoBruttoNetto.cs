/*
 * Holds yearly monthly net income, gross burden and net burden for one combined chart under a
 * fixed title and diagram type. createRandom fills sample years, and ChartTitel reads and writes
 * the base title.
 */
using System;

using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;


namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerNettoBruttoNetto : DataContainerBase, IDataContainerNettoBruttoNetto
    {
        //konstruktor
        public DataContainerNettoBruttoNetto()
            : base("Monatliches Nettoeinkommen/Bruttobelastung/Nettobelastung", EnumDiagrammType.Nettoeinkommen2BruttoBelastung2Nettobelastung)
        {
        }

        /// <summary>
        /// Each year gets income from 100 to 499 and gross and net burden from 100 to 1,199 each.
        /// The values are drawn independently, so the net burden can exceed the gross burden.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random random = new Random();

            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear year = createYear(i);
                year.add(EnumDataContainerValues.Nettoeinkommen, random.Next(100, 500));
                year.add(EnumDataContainerValues.Bruttobelastung, random.Next(100, 1200));
                year.add(EnumDataContainerValues.Nettobelastung, random.Next(100, 1200));

                addYear(year);
            }
        }

        //Properties /$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ 
        public string ChartTitel
        {
            get { return base.chartTitle; }
            set { base.chartTitle = value; }
        }
    }
}
