/*
 * Chart data container for the monthly net income, registered under the Nettoeinkommen diagram
 * type with its default title; createRandom fills one item per year with a sample Nettoeinkommen
 * amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerNettoeinkommen : DataContainerBase, IDataContainerNettoeinkommen
    {
        #region Constructor
        public DataContainerNettoeinkommen()
            : base("Monatliches Nettoeinkommen", EnumDiagrammType.Nettoeinkommen)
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
                dic.add(EnumDataContainerValues.Nettoeinkommen, rdm.Next(100, 20000));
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
