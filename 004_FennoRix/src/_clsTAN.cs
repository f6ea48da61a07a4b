/*
 * Declares a hidden dual COM interface with four read/write properties, TAN, index, used and
 * Burned. Each is expressed as an explicit get_/set_ method pair.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("3DDCE0F3-C180-41D9-82A5-D2BDC8FC5B8A")]
	public interface _clsTAN
	{
		/// <summary>
		/// SpecialName marks these as property accessors. Each get_/set_ pair shares one DISPID,
		/// here 1745027075, so late binding sees one TAN property rather than two methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027075)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_TAN();
		
		/// <summary>
		/// Setters receive the new value by reference, so the COM side may also write back into the
		/// caller's variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027075)]
		void set_TAN([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027074)]
		int get_index();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027074)]
		void set_index([In][Out] ref int p0);
		
		/// <summary>
		/// used and Burned are both Boolean flags, exposed under separate DISPIDs 1745027073 and
		/// 1745027072.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027073)]
		bool get_used();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027073)]
		void set_used([In][Out] ref bool p0);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027072)]
		bool get_Burned();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027072)]
		void set_Burned([In][Out] ref bool p0);
	}
}
