/*
 * Chart data container for the yearly tax benefit, registered under the Steuervorteil diagram type
 * with its default title; createRandom adds one item per year holding a single Steuervorteil
 * value.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerSteuervorteil : DataContainerBase, IDataContainerSteuervorteil
    {
        #region Constructor
        public DataContainerSteuervorteil() : base("Jährlicher Steuervorteil", EnumDiagrammType.Steuervorteil)
        {
        }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {
            
            Random rdm = new Random();
            // startYear 2020 with count 3 gives 2020, 2021 and 2022, each with a benefit from 100
            // to 199, since Next excludes its upper bound.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Steuervorteil, rdm.Next(100, 200));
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
