/*
 * Chart data container comparing monthly net income with monthly net burden, registered under the
 * Nettoeinkommen2Nettobelastung diagram type; createRandom gives every year one value of each.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerNettoNetto : DataContainerBase, IDataContainerNettoNetto
    {
        #region Constructor
        public DataContainerNettoNetto() : base("Monatliches Nettoeinkommen/Nettobelastung", EnumDiagrammType.Nettoeinkommen2Nettobelastung)
        {
        }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {
            
            Random rdm = new Random();
            // startYear 2020 with count 2 yields 2020 and 2021; Nettoeinkommen is drawn from 100
            // to 499 and Nettobelastung from 100 to 1199, as the upper bound of Next is exclusive.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Nettoeinkommen, rdm.Next(100, 500));
                dic.add(EnumDataContainerValues.Nettobelastung, rdm.Next(100, 1200));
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
