/*
 * Declares a hidden dual COM interface whose implementation lives in an existing COM object. Its
 * methods take ADODB Recordsets, integer IDs and a VSFlexGrid. The interface itself only fixes
 * dispatch IDs and how each argument is marshalled.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[DefaultMember("Text")]
	[Guid("5829EC39-C627-47B1-996F-AC63C4B19F4C")]
	public interface _clsKategorien
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809360)]
		int Count();
		
		/// <summary>
		/// ID is passed by reference, so the callee may overwrite the caller's variable; FullName,
		/// by contrast, takes its ID by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809361)]
		bool Einnahmen([In][Out] ref int ID);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809362)]
		void Fill([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset tblKat);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809363)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FullName([In] int ID);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809365)]
		int GetOutlineID([In][Out] ref int Nr);
		
		/// <summary>
		/// Item returns nothing; both ID and Text are in/out, so any result can only come back
		/// through them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809366)]
		void Item([In][Out] ref int ID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string Text);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809367)]
		int Parent([In][Out] ref int ID);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809368)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ParentName([In][Out] ref int ID);
		
		/// <summary>
		/// Text carries DISPID 0, the dispatch default member, matching the DefaultMember
		/// attribute. Late-bound callers that use the object as a value therefore reach Text.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Text([In][Out] ref int ID);
		
		/// <summary>
		/// The last three parameters are optional. When omitted, AddKeine is false and both
		/// MarkierteKat and OldTopRow are -1.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809369)]
		void ZeigeKategorien([In][Out][MarshalAs(UnmanagedType.Interface)] ref VSFlex7L.VSFlexGrid grdDaten, [In][Out] ref int FirstLevelRows, [Optional][DefaultParameterValue(false)][In][Out] ref bool AddKeine, [Optional][DefaultParameterValue(-1)][In][Out] ref int MarkierteKat, [Optional][DefaultParameterValue(-1)][In][Out] ref int OldTopRow);
	}
}
