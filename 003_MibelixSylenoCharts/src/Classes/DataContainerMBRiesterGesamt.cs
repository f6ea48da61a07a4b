/*
 * Chart data container for the yearly total burden and the state pension subsidy, registered under
 * the ModulBRiester2Gesamtbelastung diagram type with its default title; createRandom fills one
 * item per year with sample Gesamtbelastung and Riester amounts.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBRiesterGesamt : DataContainerBase, IDataContainerMBRiesterGesamt
    {
        #region Constructor
        public DataContainerMBRiesterGesamt()
            : base("Ihre jährliche Gesamtbelastung und Ihre Wohnriester-Förderung", EnumDiagrammType.ModulBRiester2Gesamtbelastung)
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
                dic.add(EnumDataContainerValues.Riester, rdm.Next(100, 20000));
                addYear(dic);
            }
        }

        /// <summary>
        /// True as soon as one year holds a Riester value above 0 that is not double.MaxValue;
        /// contains is checked first because get throws for a missing key.
        /// </summary>
        public Boolean hasRiester()
        {
            foreach (DataItemYear di in _lstYears)
            {
                if (di.contains(EnumDataContainerValues.Riester) &&
                     di.get(EnumDataContainerValues.Riester) > 0 &&
                     di.get(EnumDataContainerValues.Riester) != Double.MaxValue)
                    return true;
            }
            return false;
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
