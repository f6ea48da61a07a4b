/*
 * Chart data container for yearly interest costs: the base receives the default title and the
 * Gesamtzinsen diagram type, and createRandom fills one year item per year with a sample Zinsen
 * amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerGesamtzinsen : DataContainerBase, IDataContainerGesamtzinsen
    {
        #region Constructor
        public DataContainerGesamtzinsen()
            : base("Jährliche Ausgaben für Zinsen", EnumDiagrammType.Gesamtzinsen)
        {
        }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {

            Random rdm = new Random();
            // Covers startYear to startYear + count - 1, with amounts from 100 to 19999 because
            // Next excludes its upper bound; a count of zero or less adds nothing.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Zinsen, rdm.Next(100, 20000));
                addYear(dic);
            }
        }
        #endregion

        #region Properties
        public String ChartTitel
        {
            set { this.chartTitle = value; }
            get { return this.chartTitle; }
        }
        #endregion
    }
}
