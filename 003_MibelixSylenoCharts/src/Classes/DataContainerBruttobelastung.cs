/*
 * Chart container for the monthly gross burden, one value per year, with a fixed title and diagram
 * type; createRandom fills it with random sample years.
 */
using System;


using System.Windows.Forms;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{   
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerBruttobelastung : DataContainerBase, Mibelix.Syleno.Charts.Interfaces.IDataContainerBruttobelastung
    {

        public DataContainerBruttobelastung() : base("Monatliche Bruttobelastung", EnumDiagrammType.BruttoBelastung) { }

        public void createRandom(int startYear, int count)
        {
            Random rand = new Random();
            // Years run from startYear to startYear + count - 1, so a count of 0 or less adds
            // nothing.
            for (int i = startYear; i < startYear + count; i++)
            {

                var year = createYear(i);
                // The upper bound of Random.Next is exclusive, so values lie between 100 and
                // 19999.
                year.add(EnumDataContainerValues.Bruttobelastung, rand.Next(100, 20000));

                addYear(year);
            }
        }

        public string ChartTitel { get { return chartTitle; } set { chartTitle = value; } }

    }
}
