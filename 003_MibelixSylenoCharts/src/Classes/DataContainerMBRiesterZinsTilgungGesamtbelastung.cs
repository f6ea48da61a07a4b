/*
 * Chart data container for yearly total burden, interest share, repayment share and the state
 * pension subsidy: each year item carries Riester, Zinsen, Tilgung and Gesamtbelastung, and
 * hasRiester tells whether any year actually holds a subsidy amount.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBRiesterZinsTilgungGesamtbelastung : DataContainerBase, IDataContainerMBRiesterZinsTilgungGesamtbelastung
    {
        #region Constructor
        public DataContainerMBRiesterZinsTilgungGesamtbelastung()
            : base("Jährliche Gesamtbelastung, Zins-/Tilgungsanteil und Ihre Wohnriester-Förderung", EnumDiagrammType.ModulBRiester2Zins2Tilgung2Gesamtbelastung)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Scans the years in stored order and stops at the first whose Riester value is above zero
        /// and not Double.MaxValue. contains is checked first because get throws for a missing key.
        /// Values 0, 0 and 150 give true at the third year; an empty container gives false.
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

        public void createRandom(int startYear, int count)
        {

            Random rdm = new Random();
            // Each year gets all four values once, drawn from 100 to 499999.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Riester, rdm.Next(100, 500000));
                dic.add(EnumDataContainerValues.Zinsen, rdm.Next(100, 500000));
                dic.add(EnumDataContainerValues.Tilgung, rdm.Next(100, 500000));
                dic.add(EnumDataContainerValues.Gesamtbelastung, rdm.Next(100, 500000));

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
