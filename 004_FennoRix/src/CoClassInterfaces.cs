// The interfaces, the event delegate and the Finalize part that the imported type library lost.
using System.Runtime.InteropServices;

namespace FennoRix
{
	[ComImport, Guid("D3A8F1C6-5E27-4B94-8C0D-1F6E2A9B7C35")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface _MibelixHbProcs { }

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
