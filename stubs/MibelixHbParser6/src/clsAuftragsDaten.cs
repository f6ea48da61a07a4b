// Stand-in for the suite's MT940 parser component MibelixHbParser6 (a VB6 COM server outside these parts).
using System.Runtime.InteropServices;

namespace MibelixHbParser6
{
    [ComImport, Guid("C5E1A7B3-4D29-4F6A-8B0E-7A3D9C1F2E58"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface clsAuftragsDaten___v0 { }
}
