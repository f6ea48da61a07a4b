/*
 * Dispatch-only COM view of a variant that, beyond add(type, value) and Text, accepts DataItemYear
 * items through addYear.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemVarianteWithYears
    {

        void add(EnumDataContainerValues type, double value);

        void addYear(DataItemYear year);

        string Text { get; set; }
    }

}
