/*
 * Growth chart for the comparison property against money investment: the same pieces, data type and
 * series as the buy/rent version, registered under its own diagram type.
 */
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataContainerMBIGZuwachs : DataContainerMBKMZuwachs, IDataContainerMBIGZuwachsVerglZins
    {
        public DataContainerMBIGZuwachs()
        {
            type = EnumDiagrammType.ModulBIGZuwachs;
        }
    }
}
