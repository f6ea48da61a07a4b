/*
 * Lets .NET code call a COM component through a runtime-implemented wrapper class and subscribe to
 * its GetHbProcs connection-point event. Subscribing goes through the event provider. On first use
 * it finds the event's connection point on the wrapped container, then advises one sink helper per
 * handler and keeps the helpers, with their cookies, in a list. When the COM object raises the
 * event, it calls the helper, which passes the by-reference argument on to the stored delegate.
 * Unsubscribing unadvises the matching helper, and once the last one is gone it releases the
 * connection point, so a later subscription looks it up again.
 */
namespace FennoRix
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    
    
    /// <summary>
    /// Sink object handed to the COM connection point. The provider creates one per subscribed
    /// handler, so each has its own cookie and can be unadvised on its own.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class __clsGetHbProcs_SinkHelper : __clsGetHbProcs
    {
        
        /// <summary>
        /// Handler this sink forwards to; it stays null between Advise and its assignment in
        /// add_GetHbProcs.
        /// </summary>
        public __clsGetHbProcs_GetHbProcsEventHandler m_GetHbProcsDelegate;
        
        /// <summary>
        /// Cookie returned by Advise and later passed to Unadvise to detach this sink; it is 0
        /// until the provider has advised it.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the COM source when it raises the event. Because a is passed by reference,
        /// whatever the handler assigns to it goes back to the caller. With no handler set, the
        /// call does nothing.
        /// </summary>
        public void GetHbProcs(ref MibelixHbProcs a)
        {
            if ((this.m_GetHbProcsDelegate != null))
            {
                this.m_GetHbProcsDelegate(ref a);
            }
        }
        
        /// <summary>
        /// Only the provider creates sinks, and it fills in the cookie and handler after Advise.
        /// </summary>
        internal __clsGetHbProcs_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_GetHbProcsDelegate = null;
        }
    }
    
    internal sealed partial class __clsGetHbProcs_EventProvider : __clsGetHbProcs_Event, IDisposable
    {
        
        /// <summary>
        /// Set once by the constructor; Init queries it for the event's connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sinks currently advised, in subscription order. It is null before the first subscription
        /// and again after the last one is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not connected; add_GetHbProcs uses this to decide whether Init must run
        /// first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the event's interface ID and starts an empty sink
        /// list. It is called only from add_GetHbProcs while the lock is held, so two threads
        /// cannot both initialise.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Interface ID of the event interface, given as its 16 raw bytes.
            System.Guid tmp = new System.Guid(new byte[] {
                        (byte)115,
                        (byte)158,
                        (byte)87,
                        (byte)134,
                        (byte)204,
                        (byte)120,
                        (byte)14,
                        (byte)66,
                        (byte)175,
                        (byte)62,
                        (byte)169,
                        (byte)18,
                        (byte)113,
                        (byte)41,
                        (byte)246,
                        (byte)36});
            // If the container does not support this event interface, FindConnectionPoint throws
            // and the provider stays unconnected.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_GetHbProcs(__clsGetHbProcs_GetHbProcsEventHandler h)
        {
            // Locks on the provider itself, so adds and removes on the same instance run one at a
            // time.
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __clsGetHbProcs_SinkHelper helper = new __clsGetHbProcs_SinkHelper();
                int cookie = 0;
                // Advise happens before the handler is stored. An event raised in that gap reaches
                // a sink with a null delegate and is dropped by its null check.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_GetHbProcsDelegate = h;
                // Adding the same handler twice creates two sinks, and each one needs its own
                // remove call.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                // Runs even if Init or Advise throws, so a failed subscription never leaves the
                // lock held.
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes only the first sink whose handler equals h. A handler that was never added, or a
        /// call made before any add, changes nothing.
        /// </summary>
        public void remove_GetHbProcs(__clsGetHbProcs_GetHbProcsEventHandler h)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // count is taken before removal, so it tells whether the sink being removed is
                    // the last one.
                    int count = this.m_aEventSinkHelpers.Count;
                    int pos = 0;
                    for (
                    ; (pos < count); 
                    pos = (pos + 1))
                    {
                        __clsGetHbProcs_SinkHelper helper = ((__clsGetHbProcs_SinkHelper)(this.m_aEventSinkHelpers[pos]));
                        if (((helper.m_GetHbProcsDelegate != null) 
                                    && helper.m_GetHbProcsDelegate.Equals(h)))
                        {
                            // Removing at pos shifts the later entries, which does no harm because
                            // the loop stops right after.
                            this.m_aEventSinkHelpers.RemoveAt(pos);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: with two subscribed handlers count is 2, so removing one
                            // keeps the connection point and the other sink. With one handler
                            // count is 1, and the code below tears the connection down.
                            if ((count > 1))
                            {
                                break;
                            }
                            // Releasing and nulling the connection point and the list returns the
                            // provider to its initial state, so the next add runs Init again.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The cast throws if container does not expose IConnectionPointContainer. Nothing is
        /// queried until the first subscription.
        /// </summary>
        public __clsGetHbProcs_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs the finalizer logic directly, then stops the garbage collector from running it a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Runtime-callable wrapper for the COM class with this CLSID. The runtime creates the COM
    /// object and routes each extern method to it by the given DispId.
    /// </summary>
    [Guid("0B72AB8A-3B0E-48A1-976D-B302614EBC42")]
    [ComImport()]
    [TypeLibType(((short)(2)))]
    [ClassInterface(ClassInterfaceType.None)]
    public class MibelixHbProcsClass : _MibelixHbProcs, MibelixHbProcs
    {
        
        /// <summary>
        /// Strings marked In and Out travel as BSTRs in both directions, so the COM side may change
        /// the caller's variable as well as return a result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809349)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string NurPfad([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sDatei);
        
        /// <summary>
        /// zahl is marshalled as a VARIANT, so any boxed value can be passed; lStellen goes in by
        /// value only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809350)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string VorNull([In()] [Out()] [MarshalAs(UnmanagedType.Struct)] ref object zahl, [In()] int lStellen);

        /// <summary>
        /// Returns a single-precision float rather than a string, computed from two in/out BSTR
        /// arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809351)]
        public virtual extern float WährungsFaktor([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string VonWährung, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string NachWährung);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string FormatBetrag([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809353)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string FormatBetragOut([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809354)]
        public virtual extern double BetragWert([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);
        
        /// <summary>
        /// Takes the amount by value as a double, unlike the string-based amount methods above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809355)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string CBetrag2Str([In()] double sBetrag);
        
        /// <summary>
        /// The DateTime is passed by reference, so the COM side can also write a date back into the
        /// caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809356)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvDate2Hbci([In()] [Out()] ref System.DateTime Datum);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809357)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvDate2String([In()] [Out()] ref System.DateTime Datum);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809358)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvDateString2Hbci([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string Datum);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809359)]
        public virtual extern System.DateTime ConvHbci2Date([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string s);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809360)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvHbci2DateString([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string s);
        
        /// <summary>
        /// cboBereich is passed as an IDispatch object. When omitted, the two optional flags
        /// default to true and the setting to value 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809361)]
        public virtual extern void UmsBereichAnzeige([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboBereich, [In()] [Out()] [Optional()] [DefaultParameterValue(true)] ref bool Alle, [In()] [Out()] [Optional()] [DefaultParameterValue(true)] ref bool Wählen, [In()] [Out()] [Optional()] [DefaultParameterValue((ZenriZo.mibelixEnSettings)0)] ref ZenriZo.mibelixEnSettings SyleNoSetting);
        
        /// <summary>
        /// Von and Bis are in/out, so the COM side can fill both dates while the bool result is
        /// returned separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809362)]
        public virtual extern bool UmsBereichHolen([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string BereichString, [In()] [Out()] ref System.DateTime Von, [In()] [Out()] ref System.DateTime Bis);
        
        /// <summary>
        /// Both recordsets and the connection are passed by reference as ADODB COM interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809363)]
        public virtual extern void UmsaetzeEntschluesseln([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsUms, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsDeC, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809364)]
        public virtual extern void UmsBerechneSaldo([In()] int KontoID, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809365)]
        public virtual extern void UmsBerechneSaldoAb([In()] int KontoID, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string AbDatum);
        
        /// <summary>
        /// bAsk must always be given. bAlle is optional and passed by value with default true, and
        /// Param is an optional in/out BSTR with no declared default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809367)]
        public virtual extern int ScanForEmpf([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsUms, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsEmpf, [In()] bool bAsk, [In()] [Optional()] [DefaultParameterValue(true)] bool bAlle, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Param);
        
        /// <summary>
        /// When the caller omits them, KontoTyp defaults to 65535 and Rechte to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809369)]
        public virtual extern void KontoAnzeige([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboKonto, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool AlleSichtbar, [In()] [Out()] [Optional()] [DefaultParameterValue(65535)] ref int KontoTyp, [In()] [Out()] [Optional()] [DefaultParameterValue(0)] ref int Rechte);
        
        /// <summary>
        /// Takes the same parameters as KontoAnzeige plus Rechte2, which is optional but has no
        /// declared default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809370)]
        public virtual extern void KontoAnzeige2([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboKonto, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool AlleSichtbar, [In()] [Out()] [Optional()] [DefaultParameterValue(65535)] ref int KontoTyp, [In()] [Out()] [Optional()] [DefaultParameterValue(0)] ref int Rechte1, [In()] [Out()] [Optional()] ref int Rechte2);
        
        /// <summary>
        /// Returns an int; the table name is passed as an in/out BSTR alongside the connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809372)]
        public virtual extern int FindLastID([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sTable);
    }
}
