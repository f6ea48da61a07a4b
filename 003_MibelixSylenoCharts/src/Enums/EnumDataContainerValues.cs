/*
 * Names the figures a data item can carry; add(type, value) and createPiece(type) in the
 * interfaces below take one of these as a label. Values run from 0 in declaration order, so new
 * names belong at the end.
 */
using System;


namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Enum für alle möglichen Bezeichnungen der einzelnen Werte
    /// </summary>
    public enum EnumDataContainerValues
    {
        Bruttobelastung,
        Nettobelastung,
        Nettoeinkommen,
        Steuervorteil,
        Abschreibung,
        Zinsen,
        Tilgung,
        Gesamtausgaben,
        Restschuld,
        Objektwert,
        Gesamtbelastung,
        Objektanteil,
        Nettoaufwand,
        Riester,
        Nettobarwert,
        Eigenkapital,
        Ausgaben,
        Einnahmen,
        Entlastungen,
        Bruttoausgaben,
        Nettoausgaben,
        /// <summary>
        /// Empty has value 21 and sits mid-list, so it does not mark the end of the range.
        /// </summary>
        Empty,
        Steuernachzahlung,
        Mieteinnahmen,
        Immobilienwert,
        Kapitaleinsatz,
        Kapitalvermoegen,
        Immobilienanteil,
        ZuwachsInsgesamtEigentuemer,
        ZuwachsInsgesamtMieterAnleger,
        ZuwachsJaehrlichEigentuemer,
        ZuwachsJaehrlichMieterAnleger,
        RestschuldMitRiester,
        RestschuldOhneRiester,
    }
}
