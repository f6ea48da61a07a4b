/*
 * Chart data container for yearly repayment, registered under the Gesamttilgung diagram type with
 * its default title; createRandom fills one item per year with a sample Tilgung amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerGesamttilgung : DataContainerBase, IDataContainerGesamttilgung
    {
        #region Constructor
        public DataContainerGesamttilgung()
            : base("Jährliche Ausgaben für Tilgung", EnumDiagrammType.Gesamttilgung)
        {
        }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {

            Random rdm = new Random();
            // Years run from startYear through startYear + count - 1 with amounts from 100 to
            // 19999; a count of zero or less adds no year.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Tilgung, rdm.Next(100, 20000));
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
