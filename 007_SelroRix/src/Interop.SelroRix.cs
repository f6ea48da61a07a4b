/*
 * Declares managed views of two COM interfaces, one dual and one dispatch-only, plus two delegates
 * whose parameter lists copy the dispatch-only interface's methods. The runtime forwards every
 * call to a COM object; these declarations only fix how calls and arguments cross that boundary.
 * Strings travel as BSTRs. Each ref parameter is copied in, and after the call the value the
 * object wrote replaces the caller's variable. A caller reaches _MibelixLogin by casting a COM
 * object to it. __MibelixLogin and the two delegates carry the Notify and Message signatures.
 */
using System.Runtime.InteropServices;

namespace SelroRix{
/// <summary>
/// The Guid must equal the interface identifier the COM object answers to, or the cast to this
/// interface throws InvalidCastException. No InterfaceType attribute is given, so the runtime
/// treats the interface as dual, and early-bound calls go through the vtable in declaration order.
/// Inserting, removing or reordering members shifts every later slot and sends calls to the wrong
/// native method. ChangeUser, the first member, passes all five values by reference. No member
/// preserves its signature, so the declared return type is the native result and a failed HRESULT
/// is thrown as an exception.
/// </summary>
[System.Runtime.InteropServices.Guid("2AD49061-650C-474B-87A2-6270B39ACA5B")]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
[System.Runtime.InteropServices.ComImport]
public interface _MibelixLogin {    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809346)]
    int ChangeUser([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LoginCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// The bool result is the method's return value, not the HRESULT; a failing HRESULT only
    /// surfaces as an exception. The window handle goes across as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809347)]
    bool Connect([System.Runtime.InteropServices.InAttribute()] int hWnd, [System.Runtime.InteropServices.InAttribute()] MibelixProgramm Programm);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809348)]
    bool DisConnect();
    
    /// <summary>
    /// The two defaults let C# callers omit Data and SaveEvent. The compiler writes the declared
    /// values into each call site, so changing a default only reaches code compiled afterwards. All
    /// four arguments travel one way only, because none is ref.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809349)]
    bool DoNotify([System.Runtime.InteropServices.InAttribute()] MibelixProgramm Receiver, [System.Runtime.InteropServices.InAttribute()] MibelixNotifyEvent EventTyp, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string Data = "", [System.Runtime.InteropServices.InAttribute()] bool SaveEvent = false);
    
    /// <summary>
    /// OptionalAttribute marks Pfad and CryptKey as optional in the interface metadata. UserId and
    /// UserName have no such mark, so a variable must always be supplied for them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809350)]
    bool FirstUser([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// The parameter list matches ChangeUser's in types and order, but the result is bool. Swapping
    /// the two int parameters or any of the three strings would still compile. COM matches
    /// arguments by position, though, so the object would read and fill the wrong values.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809351)]
    bool GetUserData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LoginCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// The result comes back as a 32-bit int, the same type Connect accepts for its window handle.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809352)]
    int GetHandle([System.Runtime.InteropServices.InAttribute()] MibelixProgramm Programm);
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809353)]
    bool HasUser();
    
    /// <summary>
    /// The parameters match GetUserData's, except that Pfad is also marked optional here, alongside
    /// CryptKey.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809354)]
    bool LoginUser([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LoginCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// pwd takes LoginCount's place in the parameter list, and the result is int rather than bool.
    /// pwd is a by-reference BSTR like the other strings, so a value written by the object is
    /// copied back into the caller's variable.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809355)]
    int LoginUserX([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string pwd, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// Every parameter is ref and none is optional, so the caller must supply variables for all
    /// four. Modus may come back changed as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809356)]
    bool OpenDb([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Modus, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string UserName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string CryptKey);
    
    /// <summary>
    /// The mode travels here as a string, sModus. OpenDb passes its Modus as an int instead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809357)]
    bool UserLocal([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string sModus, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string sName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Pfad);
    
    /// <summary>
    /// The only parameter is by reference, so the object may write a different UserId back into the
    /// caller's variable.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809358)]
    bool UserFirstInitDone([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int UserId);
    
    /// <summary>
    /// UnmanagedType.Struct on an object return means the native result is a VARIANT. The runtime
    /// converts it to a managed object that follows the variant's type: for example, VT_BSTR
    /// becomes a string and VT_EMPTY becomes null.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1610809361)]
    [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.Struct)]
    object LogoutUser();
}

/// <summary>
/// InterfaceIsIDispatch makes this interface dispatch-only. Every call goes through IDispatch by
/// DispId, so member order does not matter here, but the DispIds 1 and 2 must match the object's.
/// PreserveSig keeps each method's void signature exactly as declared.
/// </summary>
[System.Runtime.InteropServices.Guid("268F05A1-2248-47C7-9BEA-BB32AB961871")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
[System.Runtime.InteropServices.ComImport]
public interface __MibelixLogin {    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(1)]
    void Notify([System.Runtime.InteropServices.InAttribute()] MibelixProgramm Sender, [System.Runtime.InteropServices.InAttribute()] MibelixNotifyEvent EventTyp, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string Data, [System.Runtime.InteropServices.InAttribute()] int EventId);
    
    /// <summary>
    /// Text is marshaled in both directions. Whoever handles the call can replace the string, and
    /// the new BSTR is copied back to the side that made the call.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispId(2)]
    void Message([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Text);
}

/// <summary>
/// ComVisible(false) keeps this delegate type out of what COM sees. Its parameter list copies
/// Message, ref string included, so a handler of this type can change Text for the caller.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public delegate void __MibelixLogin_MessageEventHandler([System.Runtime.InteropServices.InAttribute(), System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] ref string Text);
/// <summary>
/// The four parameters mirror Notify's in the same order, so a handler of this type receives
/// Sender, EventTyp, Data and EventId as Notify declares them.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public delegate void __MibelixLogin_NotifyEventHandler([System.Runtime.InteropServices.InAttribute()] MibelixProgramm Sender, [System.Runtime.InteropServices.InAttribute()] MibelixNotifyEvent EventTyp, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string Data, [System.Runtime.InteropServices.InAttribute()] int EventId);
}
