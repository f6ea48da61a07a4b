/*
 * Chart data container for one loan (Fremdmittel): its yearly repayment and interest, registered
 * under the Fremdmittel diagram type with its default title; createRandom fills one item per year
 * with sample Tilgung and Zinsen amounts.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerFremdmittel : DataContainerBase, IDataContainerFremdmittel
    {
        #region Constructor
        public DataContainerFremdmittel()
            : base("Jährlicher Zins- und Tilgungsanteil", EnumDiagrammType.Fremdmittel)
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
                dic.add(EnumDataContainerValues.Zinsen, rdm.Next(100, 20000));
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
