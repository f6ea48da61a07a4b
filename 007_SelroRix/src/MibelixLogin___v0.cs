/*
 * Declares a hidden COM interface, identified by its Guid, with the same members and DispIds as
 * MibelixLoginClass. It has no InterfaceType attribute, so it is treated as dual: the runtime
 * calls it through the vtable in declaration order, and also through IDispatch by DispId. Its
 * methods have no managed body, and each call is marshaled to the COM object that implements the
 * interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SelroRix
{
    /// <summary>
    /// FHidden keeps the interface out of type browsers; the Guid is the interface id used by
    /// QueryInterface when a COM object is cast to this type.
    /// </summary>
    [Guid("99474519-4394-4107-9527-4AB61B0F70C9")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport]
    public interface MibelixLogin___v0
    {
        /// <summary>
        /// Methods must keep this order and these signatures. In a dual interface each method's
        /// vtable slot follows its position, so moving one makes calls land on a different COM
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030102)]
        int ChangeUser([In, Out] ref int UserId, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName, [In, Out] ref int LoginCount, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Pfad, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030103)]
        bool Connect([In] int hWnd, [In] MibelixProgramm Programm);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030104)]
        bool DisConnect();

        /// <summary>
        /// DoNotify is the one method whose string argument is In only, so changes the COM side
        /// makes to Data are not copied back.
        /// </summary>
        [DispId(0x60030105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool DoNotify([In] MibelixProgramm Receiver, [In] MibelixNotifyEvent EventTyp, [MarshalAs(UnmanagedType.BStr), In] string Data = "", [In] bool SaveEvent = false);
        [DispId(0x60030106)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool FirstUser([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [DispId(0x60030107)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetUserData([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out] ref int LoginCount, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Pfad, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string CryptKey);

        [DispId(0x60030108)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetHandle([In] MibelixProgramm Programm);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030109)]
        bool HasUser();

        /// <summary>
        /// Arguments marked In, Out are copied to the COM side and copied back after the call, so
        /// UserId, UserName and LoginCount can come back changed.
        /// </summary>
        [DispId(0x6003010a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool LoginUser([In, Out] ref int UserId, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName, [In, Out] ref int LoginCount, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [MarshalAs(UnmanagedType.BStr), In, Out, Optional] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x6003010b)]
        int LoginUserX([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pwd, [MarshalAs(UnmanagedType.BStr), Optional, In, Out] ref string Pfad, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [DispId(0x6003010c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool OpenDb([In, Out] ref int Modus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [MarshalAs(UnmanagedType.BStr), In, Out] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x6003010d)]
        bool UserLocal([MarshalAs(UnmanagedType.BStr), In, Out] ref string sModus, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string sName, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad);

        [DispId(0x6003010e)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool UserFirstInitDone([In, Out] ref int UserId);

        /// <summary>
        /// The VARIANT result is unboxed by the runtime into an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030111)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object LogoutUser();
    }
}
