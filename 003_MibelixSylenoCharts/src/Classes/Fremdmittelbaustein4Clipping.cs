/*
 * Describes one labelled value with its display colour, exposing the colour's red, green and blue
 * parts separately as read-only numbers.
 */
using System;
using System.Drawing;

namespace Mibelix.Syleno.Charts.Classes
{
    public class Fremdmittelbaustein4Clipping
    {
        private string _Bezeichung;
        public string Bezeichung
        {
            get { return _Bezeichung; }
            set { _Bezeichung = value; }
        }
 
        private double _Value;
        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        

        private Color _ColorRGB;
        public Color ColorRGB
        {
            get { return _ColorRGB; }
            set { _ColorRGB = value; }
        }

        /// <summary>
        /// Each channel is a byte widened to Int16, so values range from 0 to 255. An unset colour
        /// is Color.Empty and yields 0 for all three.
        /// </summary>
        public Int16 ColorR
        {
            get { return ColorRGB.R; }

        }
        public Int16 ColorG
        {
            get { return ColorRGB.G; }
        }
        public Int16 ColorB
        {
            get { return ColorRGB.B; }
        }

      
    }

}
