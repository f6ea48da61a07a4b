/*
 * Declares a hidden, dispatch-only COM interface that binds by GUID to an existing COM object and
 * exposes one method, GetHbProcs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport()]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("86579E73-78CC-420E-AF3E-A9127129F624")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface __clsGetHbProcs
	{
		/// <summary>
		/// HbProc is passed in and back out by reference, so the COM side may replace the caller's
		/// MibelixHbProcs variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(1)]
		void GetHbProcs([In][Out][MarshalAs(UnmanagedType.Interface)] ref MibelixHbProcs HbProc);
	}
}
