/*
 * Chart data container for yearly expenses and income: the base gets the default title and the
 * ModulBAusgaben2Einnahmen diagram type, and createRandom gives every year a Bruttoausgaben,
 * Steuernachzahlung, Mieteinnahmen and Steuervorteil value.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DataContainerMBAusEin : DataContainerBase, IDataContainerMBAusEin
    {
        #region Constructor
        public DataContainerMBAusEin()
            : base("Ihre Ausgaben und Einnahmen", EnumDiagrammType.ModulBAusgaben2Einnahmen)
        {
        }
        #endregion

        #region Methods
        
        public void createRandom(int startYear, int count)
        {
            
            Random rdm = new Random();
            // One item per year from startYear to startYear + count - 1; each new item gets each
            // of its four keys once, which DataItemYear.add requires, with values from 100 to
            // 1999999.
            for (int i = startYear; i < startYear + count; i++)
            {
                DataItemYear dic=createYear(i);
                dic.add(EnumDataContainerValues.Bruttoausgaben, rdm.Next(100, 2000000));
                dic.add(EnumDataContainerValues.Steuernachzahlung, rdm.Next(100, 2000000));
                dic.add(EnumDataContainerValues.Mieteinnahmen, rdm.Next(100, 2000000));
                dic.add(EnumDataContainerValues.Steuervorteil, rdm.Next(100, 2000000));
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
