namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Format der Y-Achsenbeschriftung
    /// </summary>
    public enum EnumAxisYFormat
    {
        Currency,
        Percent
    }
}
