/*
 * Chart data container for one loan with the state pension subsidy: yearly repayment, subsidy and
 * interest, registered under the FremdmittelRiester diagram type with its default title;
 * createRandom fills one item per year with sample Tilgung, Riester and Zinsen amounts.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerFremdmittelRiester : DataContainerBase, IDataContainerFremdmittelRiester
    {
        #region Constructor
        public DataContainerFremdmittelRiester()
            : base("Jährlicher Zins- und Tilgungsanteil und Ihre Wohnriester-Förderung", EnumDiagrammType.FremdmittelRiester)
        {
        }
        #endregion

        #region Fremdmittel
        /// <summary>
        /// Tells several containers of this kind apart; the dialog's tile carries it.
        /// </summary>
        public Guid ID { get; private set; } = Guid.NewGuid();

        /// <summary>
        /// Name of the loan, shown on its tile.
        /// </summary>
        public string Fremdmittel { get; set; } = "";
        #endregion

        #region Methods
        public void createRandom(int startYear, int count)
        {
            Random rdm = new Random();
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic = createYear(i);
                dic.add(EnumDataContainerValues.Tilgung, rdm.Next(100, 20000));
                dic.add(EnumDataContainerValues.Riester, rdm.Next(100, 20000));
                dic.add(EnumDataContainerValues.Zinsen, rdm.Next(100, 20000));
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
