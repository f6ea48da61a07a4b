/*
 * Receives the COM object's events for one subscription and forwards each to the delegate the
 * event provider stored in it.
 */
using System.Runtime.InteropServices;

namespace SelroRix
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __MibelixLogin_SinkHelper : __MibelixLogin
    {
        public __MibelixLogin_NotifyEventHandler m_NotifyDelegate;
        public __MibelixLogin_MessageEventHandler m_MessageDelegate;
        /// <summary>
        /// m_dwCookie holds the Advise cookie that remove_Notify or remove_Message pass to
        /// Unadvise.
        /// </summary>
        public int m_dwCookie;

        public void Notify(MibelixProgramm programm, MibelixNotifyEvent eventTyp, string data, int param)
        {
            // The provider sets only one of the two delegates per helper, so when the other event
            // reaches this helper it is ignored.
            if (m_NotifyDelegate != null)
            {
                m_NotifyDelegate(programm, eventTyp, data, param);
                return;
            }
        }

        public void Message(ref string message)
        {
            if (m_MessageDelegate != null)
            {
                // message is passed by reference, so a handler's change to it is visible to this
                // method's caller.
                m_MessageDelegate(ref message);
                return;
            }
        }

        internal __MibelixLogin_SinkHelper()
        {
            m_dwCookie = 0;
            m_NotifyDelegate = null;
            m_MessageDelegate = null;
        }
    }
}
