/*
 * Declares the COM interop types through which managed code drives an unmanaged progress window,
 * message and input boxes and colour lists, and receives the progress window's Cancel event.
 * MibelixProgressClass has no managed bodies; the runtime forwards Show, SetText, SetProgress and
 * Hide straight to the COM object. __MibelixProgress_EventProvider subscribes to the object's
 * event source through a connection point and creates one __MibelixProgress_SinkHelper per added
 * handler. Each sink implements the dispatch-only __MibelixProgress interface, so a Cancel call
 * from the COM side lands in the sink and is relayed to the managed delegate. The connection point
 * is looked up on the first subscription and released after the last removal.
 */
namespace ZenriZo
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Callback object handed to the COM event source. It holds the handler to run and the cookie
    /// returned by Advise, which remove_Cancel needs in order to unsubscribe this exact sink.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class __MibelixProgress_SinkHelper : __MibelixProgress
    {
        /// <summary>
        /// Managed handler run on Cancel. add_Cancel assigns it only after Advise returns, so a
        /// callback that arrives in between finds it null and is ignored.
        /// </summary>
        public __MibelixProgress_CancelEventHandler m_CancelDelegate;
        /// <summary>
        /// Connection cookie from IConnectionPoint.Advise, passed back to Unadvise to detach only
        /// this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The COM source calls this through __MibelixProgress. When no handler is set, the call
        /// does nothing.
        /// </summary>
        public void Cancel()
        {
            if (this.m_CancelDelegate != null)
            {
                this.m_CancelDelegate();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Both fields start empty until
        /// add_Cancel fills them.
        /// </summary>
        internal __MibelixProgress_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CancelDelegate = null;
        }
    }

    internal sealed partial class __MibelixProgress_EventProvider : __MibelixProgress_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor and kept for the provider's lifetime. Init queries it again
        /// whenever the connection point has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink per added handler, in subscription order. It is null before the first add
        /// and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected, and add_Cancel checks this to decide whether Init must run
        /// first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Subscribes a handler while holding the lock on this instance: it connects on first use,
        /// advises a new sink and records it. Adding the same delegate twice creates two sinks, and
        /// both fire on Cancel.
        /// </summary>
        public void add_Cancel(__MibelixProgress_CancelEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __MibelixProgress_SinkHelper pSink = new __MibelixProgress_SinkHelper();
                int dwCookie = 0;
                // Registers the sink with the COM source. If Advise throws, the sink never reaches
                // the list and the handler stays unsubscribed.
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_CancelDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the connection point for the event interface named by the GUID built from the byte
        /// array, then starts an empty sink list. It relies on the container set in the
        /// constructor.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid iIDEventSource = new Guid(new byte[] { 0xdd, 0x18, 20, 8, 0x37, 0xec, 0xbd, 70, 0xa6, 0xe6, 0x43, 0x22, 0xc2, 10, 0xbc, 0xc3 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iIDEventSource, out ppCP);
            this.m_ConnectionPoint = (IConnectionPoint)ppCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The argument must implement IConnectionPointContainer, otherwise the cast throws
        /// InvalidCastException. No connection is made until the first add_Cancel.
        /// </summary>
        public __MibelixProgress_EventProvider(object ConnectionPoint)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPoint;
        }

        /// <summary>
        /// Unsubscribes the first sink whose delegate equals the handler; delegates are equal when
        /// their target and method match. A handler that was never added, or a call made before any
        /// add, changes nothing.
        /// </summary>
        public void remove_Cancel(__MibelixProgress_CancelEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is read before the removal, so count <= 1 below means the list has
                    // just become empty. For example, with one sink, count is 1 and the connection
                    // point is released.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        __MibelixProgress_SinkHelper helper = (__MibelixProgress_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_CancelDelegate != null) && helper.m_CancelDelegate.Equals(handler))
                        {
                            // Removing and then breaking at once keeps the loop index valid even
                            // though the list shrinks. Any later duplicates of the same handler
                            // stay subscribed.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                // Releasing the connection point and nulling both fields puts the
                                // provider back in its unconnected state, so the next add_Cancel
                                // runs Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs the finalization logic directly, then suppresses the finalizer so it does not run a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runtime-callable wrapper for the progress COM class. ComSourceInterfaces names
    /// __MibelixProgress as its outgoing interface, and that is the interface the event provider
    /// connects to. The extern members have no managed body; the runtime forwards each call to the
    /// COM object.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("23631E5F-3294-45DD-B914-1A0E05034257"), ComSourceInterfaces("ZenriZo.__MibelixProgress\0\0")]
    public class MibelixProgressClass : _MibelixProgress, MibelixProgress, __MibelixProgress_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        public virtual extern void Hide();
        /// <summary>
        /// By default the progress bar is shown, its maximum is 100 and the cancel button is
        /// hidden. Every argument is passed by reference in both directions, so the COM side may
        /// change the caller's variables.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Titel, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Text, [Optional, DefaultParameterValue(true), In, Out] ref bool ShowProgress, [Optional, DefaultParameterValue(0x64), In, Out] ref int ProgressMax, [Optional, DefaultParameterValue(false), In, Out] ref bool ShowCancel);

        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProgress([In, Out] ref int Value);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetText([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Text);
    }
    /// <summary>
    /// Dual interface implemented by the progress class. Callers bound through the vtable depend on
    /// the order in which members are declared, so reordering them breaks binding, while late-bound
    /// callers go by DispId.
    /// </summary>
    [ComImport, Guid("E22BE993-69B4-439E-9E23-33EA63FE724D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _MibelixProgress
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        void Hide();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)]
        void Show([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Titel, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Text, [Optional, DefaultParameterValue(true), In, Out] ref bool ShowProgress, [Optional, DefaultParameterValue(100), In, Out] ref int ProgressMax, [Optional, DefaultParameterValue(false), In, Out] ref bool ShowCancel);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        void SetProgress([In, Out] ref int Value);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        void SetText([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Text);
    }

    /// <summary>
    /// Dispatch-only outgoing interface. The COM source invokes Cancel on each advised sink by
    /// DispId 1.
    /// </summary>
    [ComImport, Guid("081418DD-EC37-46BD-A6E6-4322C20ABCC3"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __MibelixProgress
    {
        // Methods
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Cancel();
    }

    /// <summary>
    /// ComVisible(false) keeps this handler type out of COM exposure; only the managed sink helper
    /// invokes it.
    /// </summary>
    [ComVisible(false)]
    public delegate void __MibelixProgress_CancelEventHandler();
    /// <summary>
    /// Dual interface for the message box, the input box and the related settings, registry and
    /// rights calls. ComConversionLoss marks that some type information could not be fully
    /// represented in this declaration.
    /// </summary>
    [ComImport, Guid("0806A5D8-D449-4ED2-B251-9EADA7933B19"), ComConversionLoss, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _clsMibelixMsgBox
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        string MibelixSyleNoFuncText([In] mibelixEnFunctions Funct, [In, Out] ref int RegVer, [MarshalAs(UnmanagedType.BStr), In, Out] ref string VerText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020010)]
        void MibelixSyleNoFarbverlauf([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object picTitel);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
        string MibelixSyleNoGetSetting([In, Out] ref mibelixEnSettings Setting);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020011)]
        void MibelixSyleNoGridInit([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object grd);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
        string MibelixSyleNoReadIni([MarshalAs(UnmanagedType.BStr), In, Out] ref string Section, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Key, [In, Optional, DefaultParameterValue(false), Out] ref bool AllUser);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        bool MibelixSyleNoWriteIni([MarshalAs(UnmanagedType.BStr), In, Out] ref string Section, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Key, [MarshalAs(UnmanagedType.BStr), In, Out] ref string sValue, [Optional, In, DefaultParameterValue(false), Out] ref bool AllUser);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)]
        string MibelixSyleNoReadRegistry([MarshalAs(UnmanagedType.BStr), In, Out] ref string SectionKey, [MarshalAs(UnmanagedType.BStr), In, Out] ref string ValueKey);
        [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall)]
        int MibelixSyleNoGetLong([In, Out] ref mibelixEnSettings Setting);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)]
        bool MibelixSyleNoSetSetting([In, Out] ref mibelixEnSettings Setting, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Value);
        /// <summary>
        /// Write-only flag property. Its reader, get_MibelixSyleNoGetFlag, has a separate DispId,
        /// so the two form separate properties rather than one get/set pair.
        /// </summary>
        [DispId(0x68020000), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_MibelixSyleNoSetFlag([In, Out] ref mibelixEnFlags Flag, [In, Out] ref bool p1);
        [DispId(0x68020001), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        bool get_MibelixSyleNoGetFlag([In, Out] ref mibelixEnFlags Flag);
        /// <summary>
        /// ShowMsg defaults to true here, whereas MibelixSyleNoHasRight defaults ShowMsg to false
        /// and KontoID to 0.
        /// </summary>
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall)]
        bool MibelixSyleNoIsAllowed([In] mibelixEnFunctions Funct, [In] bool ShowMsg = true);
        [DispId(0x6002000c), MethodImpl(MethodImplOptions.InternalCall)]
        bool MibelixSyleNoParseRights([In, MarshalAs(UnmanagedType.BStr)] string sRights);
        [DispId(0x6002000d), MethodImpl(MethodImplOptions.InternalCall)]
        bool MibelixSyleNoRightsSetKontoID([In] int KontoID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Konto, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UnterKto);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000e)]
        bool MibelixSyleNoHasRight([In] mibelixEnRights recht, [In] int KontoID = 0, [In] bool ShowMsg = false);
        [DispId(0x6002000f), MethodImpl(MethodImplOptions.InternalCall)]
        bool MibelixSyleNoIsInstalledOk([In, MarshalAs(UnmanagedType.BStr), Out] ref string AppPath);
        /// <summary>
        /// Returns the button the user chose as a VBA message-box result. Buttons defaults to
        /// vbOKOnly and Modal to true, and the by-reference strings may come back altered.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        VBA.VbMsgBoxResult MibelixMsgBox([Out, MarshalAs(UnmanagedType.BStr), In] ref string Prompt, [In, Out, DefaultParameterValue(VBA.VbMsgBoxStyle.vbOKOnly), Optional] ref VBA.VbMsgBoxStyle Buttons, [Out, MarshalAs(UnmanagedType.BStr), Optional, In] ref string Titel, [Optional, DefaultParameterValue(true), In, Out] ref bool Modal, [Optional, In, Out, DefaultParameterValue(default(mibelixEnFlags))] ref mibelixEnFlags Flag);
        /// <summary>
        /// Buttons defaults to vbOKCancel here, unlike MibelixMsgBox. The entered text is the
        /// string return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        string MibelixInputBox([MarshalAs(UnmanagedType.BStr), In, Out] ref string Prompt, [Optional, MarshalAs(UnmanagedType.BStr), In, Out] ref string Titel, [MarshalAs(UnmanagedType.BStr), Optional, In, Out] ref string Default, [In, Out, Optional, DefaultParameterValue(VBA.VbMsgBoxStyle.vbOKCancel)] ref VBA.VbMsgBoxStyle Buttons, [Optional, DefaultParameterValue(""), Out, MarshalAs(UnmanagedType.BStr), In] ref string PwdChar);
    }
    /// <summary>
    /// Item has DispId 0 and is named in DefaultMember, which makes it the default member, so
    /// late-bound callers can index the colour collection directly by type.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("6B59E1F8-1E9D-491A-BE7B-E12B7A9BEE0B"), DefaultMember("Item")]
    public interface _clsFarben
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        void Clear();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        clsFarbTyp Item([In] int typ);
        /// <summary>
        /// Takes the ADODB connection by reference and returns a success flag.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        bool LeseFarben([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection dB);
    }
    /// <summary>
    /// get_FarbeByRef is a read-only parameterized property: it has SpecialName and a get_ prefix,
    /// and no matching setter is declared.
    /// </summary>
    [ComImport, Guid("9C0CBB14-24CC-48EC-9F75-6F86EAA9636D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _clsFarbTyp
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x68020000), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        clsFarbe get_FarbeByRef([In] int Ref);
    }
}
