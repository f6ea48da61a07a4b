/*
 * Declares a COM coclass whose members take prompts, ini sections and keys, registry keys,
 * settings, flags, functions and rights, and return VBA message-box results, strings, ints or
 * bools. The FAppObject and FPreDeclId flags mark it as an application object with a predeclared
 * instance. Every method is extern, so behaviour, shared state and any needed call order live in
 * the COM object.
 */
namespace ZenriZo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using VBA;

    [ComImport, Guid("6502D79D-8574-433B-A03C-7748D0670F35"), ComConversionLoss, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FAppObject | TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FPreDeclId)]
    public class clsMibelixMsgBoxClass : _clsMibelixMsgBox, clsMibelixMsgBox
    {
        /// <summary>
        /// Prompt, Titel and the other ref arguments are marshaled in and out, so the COM side can
        /// overwrite the caller's variables; omitted optional arguments become vbOKOnly, true and
        /// the enum's zero value.
        /// </summary>
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern VbMsgBoxResult MibelixMsgBox([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Prompt, [In, Out, DefaultParameterValue(VbMsgBoxStyle.vbOKOnly), Optional] ref VbMsgBoxStyle Buttons, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Titel, [In, Out, DefaultParameterValue(true), Optional] ref bool Modal, [In, Out, DefaultParameterValue(default(mibelixEnFlags)), Optional] ref mibelixEnFlags Flag);
        /// <summary>
        /// The marshaling matches MibelixMsgBox, but Buttons defaults to vbOKCancel here, and the
        /// result comes back as a BSTR string.
        /// </summary>
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MibelixInputBox([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Prompt, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Titel, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Default, [In, Out, DefaultParameterValue(VbMsgBoxStyle.vbOKCancel), Optional] ref VbMsgBoxStyle Buttons, [In, Out, DefaultParameterValue(""), Optional, MarshalAs(UnmanagedType.BStr)] ref string PwdChar);
        /// <summary>
        /// AllUser defaults to false when omitted; MibelixSyleNoWriteIni below takes the same
        /// Section, Key and AllUser plus sValue and returns a bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string MibelixSyleNoReadIni([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Section, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Key, [In, Out, DefaultParameterValue(false), Optional] ref bool AllUser);
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoWriteIni([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Section, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Key, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string sValue, [In, Out, DefaultParameterValue(false), Optional] ref bool AllUser);
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MibelixSyleNoReadRegistry([In, Out, MarshalAs(UnmanagedType.BStr)] ref string SectionKey, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string ValueKey);
        /// <summary>
        /// GetSetting and GetLong take the same mibelixEnSettings value by reference and return a
        /// string and an int for it; SetSetting takes a string for that setting and returns a bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)]
        public virtual extern string MibelixSyleNoGetSetting([In, Out] ref mibelixEnSettings Setting);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030008)]
        public virtual extern int MibelixSyleNoGetLong([In, Out] ref mibelixEnSettings Setting);
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoSetSetting([In, Out] ref mibelixEnSettings Setting, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Value);
        /// <summary>
        /// The setter and getter carry different DispIds, so COM sees two separate properties: one
        /// write-only and one read-only, each indexed by a mibelixEnFlags value. p1 is the value
        /// being set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000), SpecialName]
        public virtual extern void set_MibelixSyleNoSetFlag([In, Out] ref mibelixEnFlags Flag, [In, Out] ref bool p1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001), SpecialName]
        public virtual extern bool get_MibelixSyleNoGetFlag([In, Out] ref mibelixEnFlags Flag);
        /// <summary>
        /// Unlike the ref-based members, Funct and ShowMsg are passed by value. ShowMsg defaults to
        /// true here, while MibelixSyleNoHasRight defaults ShowMsg to false and KontoID to 0.
        /// </summary>
        [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoIsAllowed([In] mibelixEnFunctions Funct, [In] bool ShowMsg = true);
        /// <summary>
        /// RegVer and VerText are in/out, so besides the returned string the callee can hand back
        /// values through both.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6003000B), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string MibelixSyleNoFuncText([In] mibelixEnFunctions Funct, [In, Out] ref int RegVer, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string VerText);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoParseRights([In, MarshalAs(UnmanagedType.BStr)] string sRights);
        /// <summary>
        /// KontoID goes in by value, while BLZ, Konto and UnterKto are in/out BSTRs that the callee
        /// may rewrite.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000D)]
        public virtual extern bool MibelixSyleNoRightsSetKontoID([In] int KontoID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Konto, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UnterKto);
        [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoHasRight([In] mibelixEnRights recht, [In] int KontoID = 0, [In] bool ShowMsg = false);
        [DispId(0x6003000F), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool MibelixSyleNoIsInstalledOk([In, Out, MarshalAs(UnmanagedType.BStr)] ref string AppPath);
        /// <summary>
        /// picTitel, and grd below, are marshaled as IDispatch, so any object passed must be usable
        /// through automation; since it is passed by reference, the callee may replace it.
        /// </summary>
        [DispId(0x60030010), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MibelixSyleNoFarbverlauf([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object picTitel);
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MibelixSyleNoGridInit([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object grd);
    }
}
