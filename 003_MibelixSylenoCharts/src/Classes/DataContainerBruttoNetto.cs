/*
 * Data container whose base class receives a fixed title and the BruttoBelastung2Nettobelastung
 * diagram type; createRandom fills it with yearly items holding a Bruttobelastung and a
 * Nettobelastung value, and ChartTitel exposes the base title.
 */
using System;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerBruttoNetto : DataContainerBase, Interfaces.IDataContainerBruttoNetto
    {
        public DataContainerBruttoNetto()
            : base("Monatliche Brutto-/Nettobelastung", EnumDiagrammType.BruttoBelastung2Nettobelastung)
        {
        }

        /// <summary>
        /// Adds count consecutive years from startYear, each with two Random.Next values between
        /// 100 and 1999999; count of zero or less adds nothing. Example: startYear 1, count 3 gives
        /// years 1, 2 and 3.
        /// </summary>
        public void createRandom(int startYear, int count)
        {
            Random zufall = new Random();

            for (int i = startYear; i < (startYear + count); i++)
            {
                DataItemYear value = createYear(i);
                value.add(EnumDataContainerValues.Bruttobelastung, zufall.Next(100, 2000000));
                value.add(EnumDataContainerValues.Nettobelastung, zufall.Next(100, 2000000));
                addYear(value);
            }
        }

        public string ChartTitel
        {
            get { return base.chartTitle; }
            set { base.chartTitle = value; }
        }
    }
}
