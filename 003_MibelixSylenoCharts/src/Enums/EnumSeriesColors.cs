using System;


namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Enum für die zu verwendenden Farben.
    /// grau = keine Farben (Prozent)
    /// </summary>
    public enum EnumSeriesColors
    {
        Orange,
        Green,
        Red,
        Blue,
        Purple,
        Gray,
        Yellow
    }
}
