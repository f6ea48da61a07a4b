// The interfaces, the event delegate and the Finalize part that the imported type library lost.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport, Guid("D3A8F1C6-5E27-4B94-8C0D-1F6E2A9B7C35")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface _MibelixHbProcs
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string NurPfad([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sDatei);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809350)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string VorNull([In()] [Out()] [MarshalAs(UnmanagedType.Struct)] ref object zahl, [In()] int lStellen);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809351)]
		float WährungsFaktor([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string VonWährung, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string NachWährung);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809352)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FormatBetrag([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809353)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FormatBetragOut([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809354)]
		double BetragWert([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sBetrag);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809355)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string CBetrag2Str([In()] double sBetrag);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809356)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ConvDate2Hbci([In()] [Out()] ref System.DateTime Datum);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809357)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ConvDate2String([In()] [Out()] ref System.DateTime Datum);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809358)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ConvDateString2Hbci([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string Datum);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809359)]
		System.DateTime ConvHbci2Date([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string s);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809360)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ConvHbci2DateString([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string s);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809361)]
		void UmsBereichAnzeige([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboBereich, [In()] [Out()] [Optional()] [DefaultParameterValue(true)] ref bool Alle, [In()] [Out()] [Optional()] [DefaultParameterValue(true)] ref bool Wählen, [In()] [Out()] [Optional()] [DefaultParameterValue((ZenriZo.mibelixEnSettings)0)] ref ZenriZo.mibelixEnSettings SyleNoSetting);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809362)]
		bool UmsBereichHolen([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string BereichString, [In()] [Out()] ref System.DateTime Von, [In()] [Out()] ref System.DateTime Bis);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809363)]
		void UmsaetzeEntschluesseln([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsUms, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsDeC, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809364)]
		void UmsBerechneSaldo([In()] int KontoID, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809365)]
		void UmsBerechneSaldoAb([In()] int KontoID, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string AbDatum);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809367)]
		int ScanForEmpf([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsUms, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsEmpf, [In()] bool bAsk, [In()] [Optional()] [DefaultParameterValue(true)] bool bAlle, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Param);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809369)]
		void KontoAnzeige([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboKonto, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool AlleSichtbar, [In()] [Out()] [Optional()] [DefaultParameterValue(65535)] ref int KontoTyp, [In()] [Out()] [Optional()] [DefaultParameterValue(0)] ref int Rechte);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809370)]
		void KontoAnzeige2([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object cboKonto, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool AlleSichtbar, [In()] [Out()] [Optional()] [DefaultParameterValue(65535)] ref int KontoTyp, [In()] [Out()] [Optional()] [DefaultParameterValue(0)] ref int Rechte1, [In()] [Out()] [Optional()] ref int Rechte2);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809372)]
		int FindLastID([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection db, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string sTable);
	}

	[ComImport, Guid("D3A8F1C6-5E27-4B94-8C0D-1F6E2A9B7C35"), CoClass(typeof(MibelixHbProcsClass))]
	public interface MibelixHbProcs : _MibelixHbProcs { }

	[ComVisible(false)]
	public delegate void __clsGetHbProcs_GetHbProcsEventHandler([In][Out][MarshalAs(UnmanagedType.Interface)] ref MibelixHbProcs HbProc);

	[ComEventInterface(typeof(__clsGetHbProcs), typeof(__clsGetHbProcs_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface __clsGetHbProcs_Event { }

	internal sealed partial class __clsGetHbProcs_EventProvider
	{
		private void Finalize() { }
	}

	[ComImport, Guid("EE0D2B17-014E-497B-B37F-FDA00662077C"), CoClass(typeof(clsKontenClass))]
	public interface clsKonten : _clsKonten { }

	[ComImport, Guid("487B67F1-9D2C-49EC-8E3C-6DCD1308B327"), CoClass(typeof(clsKontoDatenClass))]
	public interface clsKontoDaten : _clsKontoDaten { }

	[ComImport, Guid("5829EC39-C627-47B1-996F-AC63C4B19F4C"), CoClass(typeof(clsKategorienClass))]
	public interface clsKategorien : _clsKategorien { }

	[ComImport, Guid("3DDCE0F3-C180-41D9-82A5-D2BDC8FC5B8A"), CoClass(typeof(clsTANClass))]
	public interface clsTAN : _clsTAN { }

	[ComImport, Guid("4A526AFC-4C53-4EBC-B9A7-6BEBDBDBFDAE"), CoClass(typeof(colTANClass))]
	public interface colTAN : _colTAN { }
}
