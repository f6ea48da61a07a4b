// Stand-in for the ADODB type library (Microsoft ActiveX Data Objects): the interop parts use its Connection and
// Recordset only as parameter types of their COM declarations, so they are declared here as empty COM interfaces.
using System.Runtime.InteropServices;

namespace ADODB
{
    [ComImport, Guid("00000550-0000-0010-8000-00AA006D2EA4")]
    public interface Connection { }

    [ComImport, Guid("00000556-0000-0010-8000-00AA006D2EA4")]
    public interface Recordset { }
}
