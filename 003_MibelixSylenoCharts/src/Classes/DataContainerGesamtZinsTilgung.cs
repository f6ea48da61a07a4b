/*
 * Chart data container for the yearly total burden with its interest and repayment shares,
 * registered under the Gesamtbelastung2Zins2Tilgung diagram type with its default title;
 * createRandom fills one item per year with sample Gesamtbelastung, Zinsen and Tilgung amounts.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerGesamtZinsTilgung : DataContainerBase, IDataContainerGesamtZinsTilgung
    {
        #region Constructor
        public DataContainerGesamtZinsTilgung()
            : base("Jährliche Gesamtbelastung und Zins-/Tilgungsanteil", EnumDiagrammType.Gesamtbelastung2Zins2Tilgung)
        {
        }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {
            Random rdm = new Random();
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Gesamtbelastung, rdm.Next(100, 20000));
                dic.add(EnumDataContainerValues.Zinsen, rdm.Next(100, 20000));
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
