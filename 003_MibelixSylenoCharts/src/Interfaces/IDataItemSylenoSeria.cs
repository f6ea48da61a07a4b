/*
 * Dispatch-only COM contract for one data series: a name and an integer series color, with points
 * added as x, y and an axis label, optionally each with its own integer color.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataItemSylenoSeria
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemSylenoSeria
    {
        string SeriaName { get; set; }

        int ColorAsRgb { get; set; }

        void addDataPoint(double xValue, double yValue, string AxisLabel);

        void addDataPointWithColor(double xValue, double yValue, string AxisLabel, int ColorAsRgb);
    }

}
