/*
 * COM interfaces of the chart control: _UCSylenoChartNew holds its public members, __UCSylenoChartNew
 * its events (it raises none).
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;

namespace Mibelix.Syleno.Charts.Controls
{
    [Guid(UCSylenoChartNew.InterfaceId)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _UCSylenoChartNew
    {
        int BackgroundColorAreaAsRgb { get; set; }
        int ColorAreaLinesAsRgb { get; set; }
        int ColorAxisLinesAsRgb { get; set; }
        int ChartTypeAsInt { get; set; }
        bool ShowLegend { get; set; }
        bool ShowLabels { get; set; }
        bool ShowPercent { get; set; }
        bool BlackAndWhite { get; set; }
        string Currency { get; set; }
        EnumAxisYFormat AxisYFormat { get; set; }
        int AxisXInterval { get; set; }
        string AxisXCustomLabel { get; set; }
        string ChartTitle4Print { get; set; }
        string PrintPreviewIconFromFile { get; set; }
        int ChartWidth { get; set; }
        void addTestData();
        string[] getAvailableChartTypes();
        void showData(DataContainerSyleno dc);
        bool saveToFile(string filename, EnumImageFormats imgFormat);
        bool saveToFileWithDPI(string filename, EnumImageFormats imgFormat, int dpiX, int dpiY);
        void saveToClipboard();
        void printDirect();
        void printWithPreview();
    }

    [Guid(UCSylenoChartNew.EventsId)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __UCSylenoChartNew
    {
    }
}
