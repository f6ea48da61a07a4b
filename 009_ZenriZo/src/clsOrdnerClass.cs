/*
 * Wraps a creatable COM class whose only method, Show, returns a bool. CancelError, Prompt and
 * Owner are read-write properties, each built from a getter and setter that share one DispId.
 */
namespace ZenriZo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("02E563C4-22A1-40C7-99DC-464099435EED"), ComConversionLoss, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsOrdnerClass : _clsOrdner, clsOrdner
    {
        /// <summary>
        /// Setters take their new value by reference, so the COM side may also write back to the
        /// caller's variable.
        /// </summary>
        [DispId(0x68030004), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern bool get_CancelError();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030004)]
        public virtual extern void set_CancelError([In, Out] ref bool p0);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030003)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Prompt();
        [SpecialName, DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Prompt([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030005)]
        public virtual extern bool Show();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)]
        public virtual extern int get_Owner();
        [DispId(0x68030002), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Owner([In, Out] ref int p0);
    }
}
