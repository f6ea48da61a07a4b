/*
 * Chart data container for the yearly expenses for the loans, registered under the Gesamtausgaben
 * diagram type with its default title; createRandom fills one item per year with a sample
 * Gesamtausgaben amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerGesamtausgaben : DataContainerBase, IDataContainerGesamtausgaben
    {
        #region Constructor
        public DataContainerGesamtausgaben()
            : base("Jährliche Gesamtausgaben für Fremdmittel", EnumDiagrammType.Gesamtausgaben)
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
                dic.add(EnumDataContainerValues.Gesamtausgaben, rdm.Next(100, 20000));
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
