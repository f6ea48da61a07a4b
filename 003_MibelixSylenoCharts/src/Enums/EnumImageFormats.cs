using System;


namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Enum für alle möglichen Bild-Formate
    /// </summary>
    public enum EnumImageFormats
    {
        Bmp,
        Jpeg,
        Png,
        Gif
    }
}
