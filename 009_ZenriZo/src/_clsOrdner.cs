/*
 * Declares the dual COM interface of a dialog object that is configured through the CancelError,
 * Prompt and Owner properties and opened with Show, which returns a bool. Each getter and setter
 * pair shares a DispId and forms one read-write property whose setter takes its value by
 * reference.
 */
namespace ZenriZo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ComConversionLoss, Guid("272C7651-AFE3-47C8-AB86-55C930C3B5C0"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _clsOrdner
    {
        [DispId(0x68020004), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        bool get_CancelError();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68020004)]
        void set_CancelError([In, Out] ref bool p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68020003)]
        string get_Prompt();
        [DispId(0x68020003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_Prompt([MarshalAs(UnmanagedType.BStr), In, Out] ref string p0);
        /// <summary>
        /// The only outcome this interface returns from the dialog is this bool.
        /// </summary>
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        bool Show();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68020002), SpecialName]
        int get_Owner();
        [DispId(0x68020002), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_Owner([In, Out] ref int p0);
    }
}
