/*
 * Dispatch-only COM contract for named data series, created with or without an integer color and
 * added through addDataSeria.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerSyleno
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerSyleno
    {
        /// <summary>
        /// Spelled ChartTitle, unlike ChartTitel on the other containers; late binding needs this
        /// exact name.
        /// </summary>
        string ChartTitle { get; set; }

        DataItemSylenoSeria createDataSeria(string name, int color);

        DataItemSylenoSeria createDataSeriaWithoutColor(string name);

        void addDataSeria(DataItemSylenoSeria seria);
    }
}
