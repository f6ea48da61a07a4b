/*
 * Lists the chart styles as members without explicit numbers, so each takes its declaration
 * position from 0 upward; inserting or moving a member renumbers every member after it.
 */
namespace Mibelix.Syleno.Charts.Enums
{
    /// <summary>
    /// Enums für alle Diagrammarten
    /// </summary>
    public enum EnumChartStyles
    {
        Saeule2D,
        Saeule2DGestapelt,

        Saeule3D,
        Saeule3DGestapelt,

        Saeule2DZylinder,
        Saeule2DZylinderGestapelt,

        Saeule3DZylinder,
        Saeule3DZylinderGestapelt,

        Balken2D,
        Balken2DGestapelt,

        Balken3D,
        Balken3DGestapelt,

        Balken2DZylinder,
        Balken2DZylinderGestapelt,

        Balken3DZylinder,
        Balken3DZylinderGestapelt,


        Linie2D,
        Linie2DWelle,
        Linie2DTreppe,

        Linie3D,
        Linie3DWelle,
        Linie3DTreppe,

        Flaeche2D,
        Flaeche2DGestapelt,
        Flaeche2DWelle,

        Flaeche3D,
        Flaeche3DGestapelt,
        Flaeche3DWelle,

        TorteExplodierenderKreis,

        /// <summary>
        /// Nothing is the last member, with value 29, and names no drawing style.
        /// </summary>
        Nothing
    }
}
