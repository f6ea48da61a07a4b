/*
 * Declares a hidden dual COM interface bound by GUID to an existing COM object. It returns
 * clsKontoDaten items by position or by ID and colTAN objects by bank ID. Several methods take
 * pairs of ADODB Recordsets. Results of the Fill variants come back as untyped VARIANTs.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[DefaultMember("Item")]
	[Guid("EE0D2B17-014E-497B-B37F-FDA00662077C")]
	public interface _clsKonten
	{
		/// <summary>
		/// BLZ is an in/out BSTR, so the callee may change the caller's string while returning a
		/// separate BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string BankIconByBLZ([In][Out][MarshalAs(UnmanagedType.BStr)] ref string BLZ);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		void Clear();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		int Count();
		
		/// <summary>
		/// UnmanagedType.Struct marshals the object return as a VARIANT. The caller receives a
		/// boxed value of whatever type the COM side stored and must check its runtime type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Fill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank);
		
		/// <summary>
		/// Item is DISPID 0 and the DefaultMember, so late-bound indexing on the object resolves
		/// here. It takes Nr by reference, whereas ItemByID takes its ID by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsKontoDaten Item([In][Out] ref int Nr);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809349)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsKontoDaten ItemByID([In] int ID);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809350)]
		int NrByID([In] int ID);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809351)]
		[return: MarshalAs(UnmanagedType.Interface)]
		colTAN TANByBank([In] int BankID);
		
		/// <summary>
		/// Reserve is optional. Like the other Recordset and string arguments, it is passed by
		/// reference and may be changed by the callee.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809352)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object FillByUser([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string User, [Optional][In][Out][MarshalAs(UnmanagedType.BStr)] ref string Reserve);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809353)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object pFill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsKonten, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset rsBank, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string sUser);
	}
}
