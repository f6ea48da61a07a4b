/*
 * Chart data container for the yearly depreciation, registered under the Abschreibung diagram type
 * with its default title; createRandom fills one item per year with a sample Abschreibung amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerAbschreibung : DataContainerBase, IDataContainerAbschreibung
    {
        #region Constructor
        public DataContainerAbschreibung()
            : base("Jährliche Abschreibung", EnumDiagrammType.Abschreibung)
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
                dic.add(EnumDataContainerValues.Abschreibung, rdm.Next(100, 20000));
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
