/*
 * Extends Config with settings for rendering a chart as an image: resolution, pixel size, image
 * format and background colour as integers, exposed to COM clients through IRemoteConfig instead
 * of a class interface.
 */
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class RemoteConfig : Config, Mibelix.Syleno.Charts.Interfaces.IRemoteConfig
    {
        public int DpiX { get; set; }
        public int DpiY { get; set; }
        public int ChartWidth { get; set; }
        public int ChartHeight { get; set; }
        public EnumImageFormats imgFormat { get; set; }
        public int BackgroundColor { get; set; }
        public int BackgroundColorAsInt { get; set; }

        public RemoteConfig(){}
    }
}
