/*
 * Binds a creatable COM class whose members cover logging in, changing and reading users, opening
 * a database, connecting a window handle and sending notifications. Every method is extern with a
 * runtime implementation, so each call is marshaled to the COM object and no managed code runs
 * here. Events come through the __MibelixLogin source interface, which
 * __MibelixLogin_EventProvider subscribes to by connection points. Strings cross as BSTRs and most
 * arguments are ref in/out, so the COM side may overwrite the values passed in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SelroRix
{
    /// <summary>
    /// The Guid is the class id used to create the COM object. ClassInterfaceType.None exposes no
    /// generated class interface, so clients reach it only through the interfaces it lists.
    /// ComSourceInterfaces names __MibelixLogin as its event interface.
    /// </summary>
    [Guid("61320FC4-C396-40BE-88A9-E4379C6FFC0E")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("SelroRix.__MibelixLogin\0\0")]
    [ComImport]
    public class MibelixLoginClass : _MibelixLogin, MibelixLogin, __MibelixLogin_Event
    {
        /// <summary>
        /// Each DispId must match the id the COM object publishes, because late-bound callers
        /// invoke members by that number rather than by name; changing one breaks those calls.
        /// </summary>
        [DispId(0x60030102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ChangeUser([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out] ref int LoginCount, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [DispId(0x60030103)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Connect([In] int hWnd, [In] MibelixProgramm Programm);

        [DispId(0x60030104)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool DisConnect();

        /// <summary>
        /// Data and SaveEvent have defaults, so callers can omit them; Receiver and EventTyp take
        /// the enums declared alongside.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030105)]
        public virtual extern bool DoNotify([In] MibelixProgramm Receiver, [In] MibelixNotifyEvent EventTyp, [MarshalAs(UnmanagedType.BStr), In] string Data = "", [In] bool SaveEvent = false);
        /// <summary>
        /// Pfad and CryptKey are optional in/out BSTRs, so a value passed in may be replaced by the
        /// one the COM side writes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030106)]
        public virtual extern bool FirstUser([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030107)]
        public virtual extern bool GetUserData([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out] ref int LoginCount, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Pfad, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030108)]
        public virtual extern int GetHandle([In] MibelixProgramm Programm);

        [DispId(0x60030109)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool HasUser();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x6003010a)]
        public virtual extern bool LoginUser([In, Out] ref int UserId, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName, [In, Out] ref int LoginCount, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        /// <summary>
        /// Unlike LoginUser, this method takes pwd and returns an int instead of a bool.
        /// </summary>
        [DispId(0x6003010b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int LoginUserX([In, Out] ref int UserId, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [MarshalAs(UnmanagedType.BStr), In, Out] ref string pwd, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
        [DispId(0x6003010c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool OpenDb([In, Out] ref int Modus, [MarshalAs(UnmanagedType.BStr), In, Out] ref string UserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string CryptKey);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x6003010d)]
        public virtual extern bool UserLocal([MarshalAs(UnmanagedType.BStr), In, Out] ref string sModus, [MarshalAs(UnmanagedType.BStr), In, Out] ref string sName, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Pfad);

        [DispId(0x6003010e)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool UserFirstInitDone([In, Out] ref int UserId);

        /// <summary>
        /// UnmanagedType.Struct marshals the return as a VARIANT, so the caller gets whatever boxed
        /// value the COM side puts in it and must check its type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030111)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object LogoutUser();
    }
}
