/*
 * Declares a hidden dual COM interface with two Boolean queries. One takes a BSTR Kennung by
 * reference; the other takes no arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("487B67F1-9D2C-49EC-8E3C-6DCD1308B327")]
	public interface _clsKontoDaten
	{
		/// <summary>
		/// Kennung is in/out, so the callee may rewrite the caller's string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		bool GVErlaubt([In][Out][MarshalAs(UnmanagedType.BStr)] ref string Kennung);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		bool IsOnlineKonto();
	}
}
