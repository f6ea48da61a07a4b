namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Festellung des aktuellen Daten-Types (beinhaltet Prozent+Währung)
    /// </summary>
    public enum EnumDataType
    {
        Percent,
        Currency
    }
}
