/*
 * Dispatch-only COM settings passed to the FromRemote methods of IOptiChart: the flags of IConfig
 * minus IsDemo and Currency, plus DPI, chart size, image format and background color.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;


namespace Mibelix.Syleno.Charts.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRemoteConfig
    {

        bool IsEigennutzung { get; set; }

        bool OnlyBlackAndWhite { get; set; }

        bool ShowValuesInGraph { get; set; }

        bool WithoutFirstYear { get; set; }

        bool HasModulB { get; set; }

        bool HasModulV { get; set; }

        bool HasModulZ { get; set; }

        int DpiX { get; set; }

        int DpiY { get; set; }

        int ChartWidth { get; set; }

        int ChartHeight { get; set; }

        EnumImageFormats imgFormat { get; set; }

        int BackgroundColor { get; set; }

        /// <summary>
        /// Declared as an int like BackgroundColor; nothing in this interface ties the two
        /// together.
        /// </summary>
        int BackgroundColorAsInt { get; set; }
    }
}
