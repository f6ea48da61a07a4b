/*
 * Builds chart series with a two-tone left-to-right gradient, a darker border, currency labels and
 * tooltips. Colors come from a fixed palette chosen by EnumSeriesColors or from any given Color.
 * In black-and-white mode a gray ramp replaces the palette and the border is black. The gradient's
 * second color is the first one darkened per channel, the border a little darker still, each
 * channel clamped at zero. Currency must be set before a series is created, because the tooltip
 * format is fixed at creation.
 */
using System.Drawing;
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Syleno.Charts.Enums;


namespace Mibelix.Syleno.Charts.Classes
{
    internal class SeriesHandler
    {
        public Color _colorOrange;
        public Color _colorGreen;
        public Color _colorRed;
        public Color _colorBlue;
        public Color _colorPurple;
        public Color _colorGray;
        public Color _colorYellow;
        public Color[] _colorAddOn;

        public Color _colorOrangeBW;
        public Color _colorGreenBW;
        public Color _colorRedBW;
        public Color _colorBlueBW;
        public Color _colorPurpleBW;
        public Color _colorGrayBW;
        public Color _colorYellowBW;
        public Color[] _colorAddOnBW;

        /// <summary>
        /// Amount subtracted from each RGB channel to get the gradient's second color; for example
        /// orange 236,184,83 becomes 179,127,26.
        /// </summary>
        const int _DIMOUT = 57;
        const int _DIMOUTBW = 57;

        /// <summary>
        /// Further darkening of the second color for the border, so orange's border becomes
        /// 169,117,16.
        /// </summary>
        const int _DIMOUT_BORDER = 10;

        public string Currency
        {
            get;
            set;
        }

        public SeriesHandler()
        {

            _colorOrange = Color.FromArgb(236, 184, 83); 
            _colorGreen = Color.FromArgb(133, 220, 77);
            _colorRed = Color.FromArgb(232, 115, 69);
            _colorBlue = Color.FromArgb(65, 140, 240);
            _colorPurple = Color.FromArgb(72, 0, 255);
            _colorGray = Color.FromArgb(191, 191, 191);
            _colorYellow = Color.FromArgb(255, 227, 130);

            _colorAddOn = new Color[] { Color.Goldenrod, 
                                        Color.Beige, 
                                        Color.PeachPuff,
                                        Color.BurlyWood,
                                        Color.Coral,
                                        Color.Crimson,
                                        Color.DarkOliveGreen,
                                        Color.DodgerBlue,
                                        Color.Honeydew,
                                        Color.MediumVioletRed };

            // The gray levels fall by 30 per entry from white down to 105, then yellow drops to
            // 45, so each palette color maps to a distinct gray.
            _colorOrangeBW = Color.FromArgb(255, 255, 255);
            _colorGreenBW = Color.FromArgb(225, 225, 225);
            _colorRedBW = Color.FromArgb(195, 195, 195);
            _colorBlueBW = Color.FromArgb(165, 165, 165);
            _colorPurpleBW = Color.FromArgb(135, 135, 135);
            _colorGrayBW = Color.FromArgb(105, 105, 105);
            _colorYellowBW = Color.FromArgb(45, 45, 45);

            _colorAddOnBW = new Color[] { Color.Gray, 
                                        Color.Gray, 
                                        Color.Gray,
                                        Color.Gray, 
                                        Color.Gray,
                                        Color.Gray,
                                        Color.Gray,
                                        Color.Gray,
                                        Color.Gray,
                                        Color.Gray };
            init();
        }

        private void init()
        {
        }

        public Series createSerie(string name, EnumSeriesColors seriesColor, bool blackAndWhite)
        {
            var serie = new Series(name);

            setColors(serie, seriesColor, blackAndWhite);

            serie.BorderWidth = 1;
            serie.BorderDashStyle = ChartDashStyle.Solid;
            // C0 formats labels as currency with no decimals in the current culture, and #VALY is
            // the chart keyword for the point's Y value.
            serie.LabelFormat = "C0";
            serie.Label = "#VALY";

            // An empty currency or EUR in any letter case uses the culture's currency format in
            // the tooltip; any other code follows a number with two decimals, so 1234.5 with CHF
            // shows as 1,234.50 CHF. The label keeps the culture currency format either way.
            if (string.IsNullOrEmpty(Currency) || Currency.ToUpper().Equals("EUR"))
            {
                serie.ToolTip = "#VAL{C}";
            }
            else
            {
                serie.ToolTip = "#VAL{###,###,##0.00} " + Currency;
            }

            return serie;
        }

        /// <summary>
        /// Here the black-and-white color is always Color.Gray, 128,128,128, whose second color
        /// becomes 71,71,71.
        /// </summary>
        public Series createSerie(string name, Color color, bool blackAndWhite)
        {
            var serie = new Series(name);

            setColor(serie, color, Color.Gray, blackAndWhite);

            serie.BorderWidth = 1;
            serie.BorderDashStyle = ChartDashStyle.Solid;
            serie.LabelFormat = "C0";
            serie.Label = "#VALY";

            if (string.IsNullOrEmpty(Currency) || Currency.ToUpper().Equals("EUR"))
            {
                serie.ToolTip = "#VAL{C}";
            }
            else
            {
                serie.ToolTip = "#VAL{###,###,##0.00} " + Currency;
            }

            return serie;
        }

        /// <summary>
        /// An enum value not listed here leaves the series with its default colors.
        /// </summary>
        private void setColors(Series s, EnumSeriesColors seriesColor, bool blackAndWhite)
        {
            switch (seriesColor)
            {
                case EnumSeriesColors.Orange:
                    setColor(s, _colorOrange, _colorOrangeBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Green:
                    setColor(s, _colorGreen, _colorGreenBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Red:
                    setColor(s, _colorRed, _colorRedBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Blue:
                    setColor(s, _colorBlue, _colorBlueBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Purple:
                    setColor(s, _colorPurple, _colorPurpleBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Gray:
                    setColor(s, _colorGray, _colorGrayBW, blackAndWhite);
                    break;
                case EnumSeriesColors.Yellow:
                    setColor(s, _colorYellow, _colorYellowBW, blackAndWhite);
                    break;
            }
        }

        /// <summary>
        /// In black-and-white mode the series gets the gray, a second gray 57 lower and a black
        /// border; for example red's 195 gives 138.
        /// </summary>
        private void setColor(Series s, Color startColor, Color startColorBW, bool blackAndWhite)
        {
            Color colorFirst = startColor;
            Color colorSecond = createSecondColor(colorFirst);
            // Clamping at zero keeps FromArgb from throwing on negative channels: purple 72,0,255
            // gives a second color 15,0,198 and a border 5,0,188. The result is always fully
            // opaque.
            Color colorBorder = Color.FromArgb(System.Math.Max(colorSecond.R - _DIMOUT_BORDER, 0),
                System.Math.Max(colorSecond.G - _DIMOUT_BORDER, 0),
                System.Math.Max(colorSecond.B - _DIMOUT_BORDER, 0));


            Color colorFirstBW = startColorBW;
            Color colorSecondBW = createSecondColorBW(colorFirstBW);
            Color colorBorderBW = Color.Black;

            s.Color = blackAndWhite ? colorFirstBW : colorFirst;
            s.BackSecondaryColor = blackAndWhite ? colorSecondBW : colorSecond;
            // The fill runs from Color on the left to BackSecondaryColor on the right.
            s.BackGradientStyle = GradientStyle.LeftRight;
            s.BorderColor = blackAndWhite ? colorBorderBW : colorBorder;

        }

        private Color createSecondColor(Color colorFirst)
        {
            return Color.FromArgb(System.Math.Max(colorFirst.R - _DIMOUT, 0),
                System.Math.Max(colorFirst.G - _DIMOUT, 0),
                System.Math.Max(colorFirst.B - _DIMOUT, 0));
        }

        private Color createSecondColorBW(Color colorFirstBW)
        {
            return Color.FromArgb(System.Math.Max(colorFirstBW.R - _DIMOUT, 0),
                System.Math.Max(colorFirstBW.G - _DIMOUT, 0),
                System.Math.Max(colorFirstBW.B - _DIMOUT, 0));
        }

    }
}
