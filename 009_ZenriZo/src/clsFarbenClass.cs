/*
 * Wraps a creatable COM class with three extern members: LeseFarben receives an ADODB Connection
 * by reference and returns a bool, Item maps an int to a clsFarbTyp, and Clear takes no arguments.
 */
namespace ZenriZo
{
    using ADODB;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("AC6076E9-AABC-4155-903D-A8FB0444D0F5"), ClassInterface(ClassInterfaceType.None), DefaultMember("Item"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsFarbenClass : _clsFarben, clsFarben
    {
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool LeseFarben([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection dB);
        /// <summary>
        /// DispId 0 makes Item the default member, matching the DefaultMember attribute, so
        /// late-bound callers can index the object directly.
        /// </summary>
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsFarbTyp Item([In] int typ);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)]
        public virtual extern void Clear();
    }
}
