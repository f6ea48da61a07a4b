/*
 * Declares the COM-visible, dispatch-only interface through which late-bound clients set a target
 * URL, port, SSL and test-server flags, open and close a connection, send text, query the
 * connection state, start or cancel a file download and supply proxy credentials.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace WeldaTia
{
    [ComVisible(true)]
    [Guid("7B07CEA0-23A2-31E7-BEA9-3AA900586E9D"),
    InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISocketHelper
    {
        /// <summary>
        /// Callers that bind by dispatch id rely on these fixed values, so renumbering one breaks
        /// existing clients.
        /// </summary>
        [DispId(0x60020000)]
        string URL
        {
            get;
            set;
        }
        [DispId(0x60020002)]
        int Port
        {
            get;
            set;
        }
        [DispId(0x60020004)]
        bool UseSSL
        {
            get;
            set;
        }
        [DispId(0x60020006)]
        void Download(string URL, string File);

        [DispId(0x60020007)]
        void Connect();

        [DispId(0x60020008)]
        void Disconnect();

        [DispId(0x60020009)]
        void Send(string data);

        [DispId(0x6002000a)]
        bool Connected();
        [DispId(0x6002000b)]
        void CancelDownload();
        [DispId(0x6002000c)]
        bool TestServer
        {
            get;
            set;
        }
        [DispId(0x6002000e)]
        void ProxyData(string UserName, string pwd, string reserve);
    }
}
