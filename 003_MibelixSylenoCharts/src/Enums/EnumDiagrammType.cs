/*
 * Identifies which diagram to build; IOptiChart.createChartFromRemote takes one as diaType. Every
 * member has an explicit number, and together they cover 0 to 37 with no gap or repeat, so a
 * late-bound COM caller can pass the plain integer. The next free number is 38; reusing an
 * existing number would change what an integer already in use means.
 */
using System;


namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Enum, welches alle möglichen Diagrammtypen enthält
    /// </summary>
    public enum EnumDiagrammType
    {
        BruttoBelastung = 0,
        Nettobelastung = 1,
        Nettoeinkommen = 2,
        Steuervorteil = 3,
        Abschreibung = 4,
        Gesamtzinsen = 5,
        Gesamttilgung = 6,
        Gesamtausgaben = 7,
        Restschuld = 8,
        Objektwert = 9,
        BruttoBelastung2Nettobelastung = 10,
        Nettoeinkommen2Bruttobelastung = 11,
        Nettoeinkommen2Nettobelastung = 12,
        Nettoeinkommen2BruttoBelastung2Nettobelastung = 13,
        Gesamtbelastung2Zins2Tilgung = 14,
        Fremdmittel = 15,
        ModulBRiester2Zins2Tilgung = 16,
        ModulBRiester2Gesamtbelastung = 17,
        ModulBRiester2GesamtaufwandAltogether = 18,
        ModulBRestschuld = 19,
        ModulBAusgaben2Einnahmen = 20,
        ModulBRestschuld2Immowert = 21,
        ModulBVVObjektwerte2Nettoaufwand = 22,
        ModulBVVObjektwert2Ausgaben2Einnahmen = 23,
        ModulBVVBarwerte = 24,
        ModulBKMImmobilienwert2Kapitalvermoegen = 25,
        ModulBKMZuwachs = 26,
        ModulBIGImmobilienwert2Kapitalvermoegen = 27,
        ModulBIGZuwachs = 28,
        ModulBFinanzierungsbausteine = 29,
        Extern_ExtraData = 30,  // Bausteine, welche für die einfache Erstellung von beliebigen Diagrammen von von außen dienen!
        Intern_Test = 31, // Nur für Debugging
        /// <summary>
        /// Numbering resumes at 32 after Intern_Test, so these later Modul and Fremdmittel entries
        /// do not sit next to related lower numbers.
        /// </summary>
        ModulBRiester2Zins2Tilgung2Gesamtbelastung = 32,
        FremdmittelRiester = 33,
        Syleno = 34,
        ModulBRestschuldZibi = 35,
        ModulBVVNettobelastung = 36,
        ModulBRiesterLaufzeit = 37
    }
}
