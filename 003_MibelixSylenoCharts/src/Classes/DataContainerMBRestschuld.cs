/*
 * Holds yearly remaining debt for the year-end remaining debt chart under a fixed title and
 * diagram type. createRandom fills sample years, and ChartTitel reads and writes the base title.
 */
using System;

using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;


namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBRestschuld : DataContainerBase, IDataContainerMBRestschuld
    {
        //konstruktor
        public DataContainerMBRestschuld()
            : base("Ihre Restschuld am Jahresende", EnumDiagrammType.ModulBRestschuld)
        {
        }

        /// <summary>
        /// Values run from 100 to 19,999 and are drawn independently per year, so the sample debt
        /// does not decrease steadily.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random random = new Random();

            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear year = createYear(i);
                year.add(EnumDataContainerValues.Restschuld, random.Next(100, 20000));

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
