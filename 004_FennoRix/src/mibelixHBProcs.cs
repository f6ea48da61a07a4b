/*
 * Declares the managed view of a COM component for accounts, categories and TAN lists: an
 * account-type enum, a hidden dispatch interface for the account collection, the TAN collection
 * interface, and coclass wrappers. The wrappers' extern members have no managed body; the runtime
 * forwards each call to the registered COM object identified by the GUIDs. No state is kept on the
 * managed side: the COM server holds the account list, category table and TAN entries. Data
 * reaches the server as ADODB recordsets passed to the Fill methods, and entries come back as
 * other interface types such as clsKontoDaten and colTAN. The DispId values tie each member to its
 * entry in the server's type library, so they must match it exactly.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	/// <summary>
	/// Each value is zero or a distinct power of two up to 0x80, so values can be combined bitwise.
	/// For example, Normal | Depot gives 5, and (value &amp; mibelixKontoDepot) != 0 tests the
	/// depot bit. The enum has no [Flags] attribute, so ToString on a combined value such as 5
	/// prints the number rather than member names.
	/// </summary>
	[Guid("70D5ED20-4724-4056-8685-8226B343CC34")]
	public enum mibelixKontoTyp
	{
		/// <summary>
		/// Zero has no bit set, so it cannot be detected with a bitwise AND test; compare for
		/// equality instead.
		/// </summary>
		mibelixKontoNone = 0,
		mibelixKontoNormal = 1,
		mibelixKontoOffline = 2,
		mibelixKontoDepot = 4,
		/// <summary>
		/// Offline depot accounts have their own bit rather than being Depot | Offline (4 | 2 = 6),
		/// so a test for the Depot bit alone does not match this value.
		/// </summary>
		mibelixKontoDepotOffline = 8,
		mibelixKontoGeldkarte = 0x10,
		mibelixKontoRechnung = 0x20,
		mibelixKontoPayPal = 0x40,
		mibelixKontoBauspar = 0x80
	}

	/// <summary>
	/// The interface is hidden in the type library and names Item as its default member. Late-bound
	/// callers that index the object reach Item, while C# code still has to call Item by name.
	/// </summary>
	[ComImport]
	[Guid("907DA543-BAF8-4929-B38E-61C5790A7B19")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[DefaultMember("Item")]
	public interface clsKonten___v0
	{
		/// <summary>
		/// The getter and setter share one DispId; COM tells them apart by invoke kind (property
		/// get versus property put), not by separate ids.
		/// </summary>
		[DispId(1745027072)]
		int AktivKontoID
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1745027072)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1745027072)]
			[param: In]
			set;
		}

		/// <summary>
		/// BLZ is passed by reference as a BSTR, so the server may overwrite it and the caller sees
		/// the changed string after the call.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809345)]
		string BankIconByBLZ([In][Out][MarshalAs(UnmanagedType.BStr)] ref string BLZ);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809346)]
		void Clear();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809347)]
		int Count();
		/// <summary>
		/// The result is marshaled as a VARIANT, so the managed object can be any boxed type or
		/// null for an empty variant. Check its runtime type before casting. Both recordsets are
		/// passed by reference and may be replaced by the server.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809348)]
		object Fill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank);
		/// <summary>
		/// DispId 0 is the COM default-value id, which is why late-bound indexing of the collection
		/// lands here. Nr is passed by reference and may be changed by the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsKontoDaten Item([In][Out] ref int Nr);
		/// <summary>
		/// Unlike Item, the argument is passed by value, so the caller's variable cannot be
		/// altered.
		/// </summary>
		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		clsKontoDaten ItemByID([In] int ID);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809350)]
		int NrByID([In] int ID);
		[DispId(1610809351)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		colTAN TANByBank([In] int BankID);
		/// <summary>
		/// Reserve is optional but has no declared default. When a caller omits it, the runtime
		/// passes a missing-argument marker to the server instead of a string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		object FillByUser([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string User, [In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string Reserve);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809353)]
		object pFill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string sUser);
	}

	/// <summary>
	/// Constructing this class activates the COM class registered under this CLSID, which the type
	/// library marks as creatable. Every member is extern, and the runtime routes each call to the
	/// interface slot with the same DispId on that object.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[DefaultMember("Item")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("9231553D-1DD3-4572-8191-4B193DEBDC36")]
	public class clsKontenClass : _clsKonten, clsKonten
	{
		[DispId(1610809345)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual string BankIconByBLZ([In][Out][MarshalAs(UnmanagedType.BStr)] ref string BLZ);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809346)]
		public extern virtual void Clear();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809347)]
		public extern virtual int Count();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809348)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public extern virtual object Fill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank);
		/// <summary>
		/// DispId 0 makes this the default member, matching the DefaultMember attribute on the
		/// class.
		/// </summary>
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual clsKontoDaten Item([In][Out] ref int Nr);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual clsKontoDaten ItemByID([In] int ID);
		[DispId(1610809350)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual int NrByID([In] int ID);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809351)]
		public extern virtual colTAN TANByBank([In] int BankID);
		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public extern virtual object FillByUser([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string User, [In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string Reserve);
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809353)]
		public extern virtual object pFill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string sUser);
	}

	/// <summary>
	/// This class lacks the FCanCreate flag that clsKontenClass carries. In the shown code,
	/// clsKontoDaten values are obtained as return values of Item and ItemByID.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("90797DF2-991B-4177-8566-5A4BB0CD065E")]
	public class clsKontoDatenClass : _clsKontoDaten, clsKontoDaten
	{
		/// <summary>
		/// For COM interface methods, bool is marshaled as VARIANT_BOOL by default, and any nonzero
		/// result reads as true. Kennung is passed by reference and may be rewritten by the server.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809345)]
		public extern virtual bool GVErlaubt([In][Out][MarshalAs(UnmanagedType.BStr)] ref string Kennung);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809346)]
		public extern virtual bool IsOnlineKonto();
	}

	/// <summary>
	/// The interface is dual, so calls may go through its vtable or through IDispatch. The runtime
	/// builds the vtable in declaration order, so reordering these members breaks vtable calls even
	/// when the DispIds stay the same.
	/// </summary>
	[ComImport]
	[Guid("4A526AFC-4C53-4EBC-B9A7-6BEBDBDBFDAE")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
	public interface _colTAN
	{
		/// <summary>
		/// The index argument is optional with a declared default. An omitted argument therefore
		/// sends that default value, unlike FillByUser's Reserve, which sends a missing-argument
		/// marker.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809351)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Add([In][Out][MarshalAs(UnmanagedType.BStr)] ref string TAN, [In][Out][Optional][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] ref string index);
		/// <summary>
		/// This getter and set_IndexByNr share DispId 1745027075 and together form one indexed COM
		/// property. C# cannot declare named indexed properties, so callers invoke the get_ and
		/// set_ methods directly.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1745027075)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		string get_IndexByNr([In] int Nr);
		/// <summary>
		/// Following the COM property-put convention, the value to store comes last (p1) after the
		/// index Nr.
		/// </summary>
		[SpecialName]
		[DispId(1745027075)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void set_IndexByNr([In] int Nr, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string p1);
		/// <summary>
		/// ItemByIndex has a getter only, so the property is read-only from managed code.
		/// </summary>
		[DispId(1745027073)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_ItemByIndex([In][Out][MarshalAs(UnmanagedType.BStr)] ref string index);
		/// <summary>
		/// sTANs is passed by reference, so the server may rewrite the caller's string while
		/// loading. The bool result is marshaled as VARIANT_BOOL.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809352)]
		bool Load([In][Out][MarshalAs(UnmanagedType.BStr)] ref string sTANs);
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809353)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		string Remove([In][Out][MarshalAs(UnmanagedType.BStr)] ref string TAN);
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809354)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		string RemoveByNr([In] int Nr);
		/// <summary>
		/// The result is returned as a BSTR; Load takes a string parameter as its input.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809355)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Save();
	}

	/// <summary>
	/// Text carries DispId 0 and is named as the default member, so late-bound indexing of this
	/// object returns a category's text for an ID.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("129BB898-85CA-40BF-B89D-96BAF27DDECA")]
	[DefaultMember("Text")]
	public class clsKategorienClass : _clsKategorien, clsKategorien
	{
		/// <summary>
		/// Every member below is extern and is dispatched to the category object by its DispId.
		/// </summary>
		[DispId(1610809360)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual int Count();
		[DispId(1610809361)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual bool Einnahmen([In][Out] ref int ID);
		[DispId(1610809362)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual void Fill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset tblKat);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809363)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string FullName([In] int ID);
		[DispId(1610809365)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual int GetOutlineID([In][Out] ref int Nr);
		/// <summary>
		/// Both ID and Text are passed by reference and the method returns nothing. Any result must
		/// therefore come back through these two arguments.
		/// </summary>
		[DispId(1610809366)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual void Item([In][Out] ref int ID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string Text);
		[DispId(1610809367)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual int Parent([In][Out] ref int ID);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809368)]
		public extern virtual string ParentName([In][Out] ref int ID);
		/// <summary>
		/// Because this is the default member, obj(ID) in a late-bound caller is equivalent to
		/// calling Text with that ID.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(0)]
		public extern virtual string Text([In][Out] ref int ID);
		/// <summary>
		/// grdDaten and FirstLevelRows are required. Omitted optional arguments take their declared
		/// defaults: AddKeine false, MarkierteKat -1 and OldTopRow -1. All five arguments are
		/// passed by reference, so the server may update the caller's variables, such as
		/// FirstLevelRows.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809369)]
		public extern virtual void ZeigeKategorien([In][Out][MarshalAs(UnmanagedType.Interface)] ref VSFlex7L.VSFlexGrid grdDaten, [In][Out] ref int FirstLevelRows, [In][Out][Optional][DefaultParameterValue(false)] ref bool AddKeine, [In][Out][Optional][DefaultParameterValue(-1)] ref int MarkierteKat, [In][Out][Optional][DefaultParameterValue(-1)] ref int OldTopRow);
	}

	/// <summary>
	/// TAN, index, used and Burned are each exposed as a get_/set_ pair that shares one DispId.
	/// Callers use the methods directly rather than C# property syntax.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("486DC03D-4D80-49B5-8F89-1EDDD63E0BC7")]
	public class clsTANClass : _clsTAN, clsTAN
	{
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1745027075)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string get_TAN();
		/// <summary>
		/// The new value is passed by reference, the standard shape for a COM property put of a
		/// BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1745027075)]
		[SpecialName]
		public extern virtual void set_TAN([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		[DispId(1745027074)]
		public extern virtual int get_index();
		[DispId(1745027074)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual void set_index([In][Out] ref int p0);
		/// <summary>
		/// The used getter and setter share DispId 1745027073; the bool values are marshaled as
		/// VARIANT_BOOL.
		/// </summary>
		[SpecialName]
		[DispId(1745027073)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual bool get_used();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1745027073)]
		[SpecialName]
		public extern virtual void set_used([In][Out] ref bool p0);
		/// <summary>
		/// DispId 1745027072 is shared by both Burned accessors. COM selects the getter or setter
		/// by invoke kind.
		/// </summary>
		[DispId(1745027072)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		public extern virtual bool get_Burned();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		[DispId(1745027072)]
		public extern virtual void set_Burned([In][Out] ref bool p0);
	}

	/// <summary>
	/// Its members repeat the signatures and DispIds of _colTAN one for one. A change to one
	/// declaration must be made to the other, or calls reach the wrong server entry.
	/// </summary>
	[ComImport]
	[Guid("FE465871-B22E-4C66-8782-25D495B42BA0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class colTANClass : _colTAN, colTAN
	{
		[DispId(1610809351)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string Add([In][Out][MarshalAs(UnmanagedType.BStr)] ref string TAN, [In][Out][Optional][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] ref string index);
		/// <summary>
		/// This getter and set_IndexByNr share DispId 1745027075, mirroring the indexed IndexByNr
		/// property on _colTAN.
		/// </summary>
		[DispId(1745027075)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		public extern virtual string get_IndexByNr([In] int Nr);
		[DispId(1745027075)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual void set_IndexByNr([In] int Nr, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string p1);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1745027073)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		public extern virtual string get_ItemByIndex([In][Out][MarshalAs(UnmanagedType.BStr)] ref string index);
		/// <summary>
		/// The bool result uses VARIANT_BOOL marshaling, and sTANs may be modified in place by the
		/// server.
		/// </summary>
		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual bool Load([In][Out][MarshalAs(UnmanagedType.BStr)] ref string sTANs);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610809353)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string Remove([In][Out][MarshalAs(UnmanagedType.BStr)] ref string TAN);
		/// <summary>
		/// Nr is passed by value, so unlike Remove the caller's argument cannot be changed by the
		/// call.
		/// </summary>
		[DispId(1610809354)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public extern virtual string RemoveByNr([In] int Nr);
		[DispId(1610809355)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string Save();
	}
}
