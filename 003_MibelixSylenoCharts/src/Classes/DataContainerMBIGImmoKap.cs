/*
 * Property value and capital chart for the comparison property against money investment: the same
 * pieces and series as the buy/rent version, registered under its own diagram type.
 */
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBIGImmoKap : DataContainerMBKMImmoKap, IDataContainerMBIGImmoKap
    {
        public DataContainerMBIGImmoKap()
        {
            type = EnumDiagrammType.ModulBIGImmobilienwert2Kapitalvermoegen;
        }
    }
}
