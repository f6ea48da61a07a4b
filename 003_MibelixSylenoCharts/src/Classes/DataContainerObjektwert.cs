/*
 * Holds yearly property values for the year-end property value chart, with a fixed title and
 * diagram type passed to DataContainerBase. createRandom fills sample years, and ChartTitel reads
 * and writes the base title.
 */
using System;

using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;


namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerObjektwert : DataContainerBase, IDataContainerObjektwert
    {
        //Konstruktor
        public DataContainerObjektwert()
            : base("Objektwert am Jahresende", EnumDiagrammType.Objektwert)
        {
        }

        /// <summary>
        /// Adds count consecutive years from startYear, each with one value from 100 to 1,999,999,
        /// because Next excludes its upper bound. A count of 0 adds nothing.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random random = new Random();

            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear year = createYear(i);
                year.add(EnumDataContainerValues.Objektwert, random.Next(100, 2000000));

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
