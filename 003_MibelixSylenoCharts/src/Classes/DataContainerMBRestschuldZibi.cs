/*
 * Chart data container for the remaining debt and the end of the fixed interest period, registered
 * under the ModulBRestschuldZibi diagram type with its default title; createRandom fills one item
 * per year with a sample Restschuld amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBRestschuldZibi : DataContainerBase, IDataContainerMBRestschuldZibi
    {
        #region Constructor
        public DataContainerMBRestschuldZibi()
            : base("Ihre Restschuld am Jahresende und das Ende der Sollzinsbindung", EnumDiagrammType.ModulBRestschuldZibi)
        {
        }
        #endregion

        #region Zinsbindung
        /// <summary>
        /// Year and month in which the fixed interest ends; the chart marks it while the year is above 0.
        /// </summary>
        public int EndeZibiJahr { get; set; }
        public int EndeZibiMonat { get; set; }
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {
            Random rdm = new Random();
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Restschuld, rdm.Next(100, 20000));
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
