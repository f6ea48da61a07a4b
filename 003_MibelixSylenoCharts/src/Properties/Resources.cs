/*
 * The pictures of the library: blank placeholders, embedded by the project file under
 * "Mibelix.Syleno.Charts.Properties.Resources.<file>".
 */
using System.Drawing;
using System.IO;

namespace Mibelix.Syleno.Charts.Properties
{
    internal class Resources
    {
        private static Stream get(string file)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("Mibelix.Syleno.Charts.Properties.Resources." + file);
        }

        internal static Icon pie_chart
        {
            get { return new Icon(get("pie_chart.ico")); }
        }

        internal static Bitmap tile_right_orange
        {
            get { return new Bitmap(get("tile_right_orange.png")); }
        }

        internal static Bitmap tile_left_orange
        {
            get { return new Bitmap(get("tile_left_orange.png")); }
        }

        internal static Bitmap picRight
        {
            get { return new Bitmap(get("picRight.png")); }
        }

        internal static Bitmap picLeft
        {
            get { return new Bitmap(get("picLeft.png")); }
        }
    }
}
