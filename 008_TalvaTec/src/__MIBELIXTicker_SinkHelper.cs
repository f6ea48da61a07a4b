/*
 * Receives Progress calls from the COM object for one handler and forwards them to that handler's
 * delegate; the event provider fills in the delegate and the cookie after advising the sink.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TalvaTec;

[TypeLibType(TypeLibTypeFlags.FHidden)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class __MIBELIXTicker_SinkHelper : __MIBELIXTicker
{
    public __MIBELIXTicker_ProgressEventHandler m_ProgressDelegate;

    public int m_dwCookie;

    public void Progress(ref int a, ref string b, ref string c, ref string d)
    {
        // With no delegate set, the callback does nothing instead of failing.
        if (m_ProgressDelegate != null)
        {
            m_ProgressDelegate.Invoke(ref a, ref b, ref c, ref d);
            return;
        }
    }

    internal __MIBELIXTicker_SinkHelper()
    {
        m_dwCookie = 0;
        m_ProgressDelegate = null;
    }
}
