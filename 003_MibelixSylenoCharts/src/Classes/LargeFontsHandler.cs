using System;
using System.Drawing;

namespace Mibelix.Syleno.Charts.Classes
{
    public static class LargeFontsHandler
    {
        /// <summary>
        /// Schriftgrad des Bildschirms in dpi: 96 bei normalen, 120 bei großen Schriften.
        /// </summary>
        public static int getSchriftgrad()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)g.DpiX;
            }
        }
    }
}
