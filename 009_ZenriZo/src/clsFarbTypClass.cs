/*
 * Wraps a creatable COM class whose single member is a read-only indexed property that takes an
 * int and returns a clsFarbe interface, with the body run by the COM object.
 */
namespace ZenriZo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("15FEAB9F-4331-48C8-A71B-78B1B5F60870"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsFarbTypClass : _clsFarbTyp, clsFarbTyp
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x68030000), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern clsFarbe get_FarbeByRef([In] int Ref);
    }
}
