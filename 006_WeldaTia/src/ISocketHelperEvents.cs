/*
 * Declares the dispatch-only COM callback interface for notifications of connect and disconnect,
 * errors with their source, informational text, received and sent data with lengths, download
 * progress and completion.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WeldaTia
{
    [ComVisible(true)]
    [Guid("8A8397D9-8D8E-3420-B71E-870F648987D5"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISocketHelperEvents
    {
        void Complete();

        void OnConnect();

        void OnDisconnect();

        void OnError(string description, string source);

        void OnInformation(string description);

        void OnReceive(string data, int length);

        void OnSent(string data, int length);

        void Progress(int percent);
    }
}
