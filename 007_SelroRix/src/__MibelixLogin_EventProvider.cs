/*
 * Lets managed handlers subscribe to the COM object's Notify and Message events through COM
 * connection points. The constructor only stores the container, and the first add call runs Init
 * to find the connection point. Each add advises a new __MibelixLogin_SinkHelper and lists it with
 * its cookie. Each remove unadvises one matching helper. When the last helper goes, the connection
 * point is released and the fields are nulled, so the next add starts over. Every add and remove
 * locks on the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SelroRix
{
    internal sealed partial class __MibelixLogin_EventProvider : __MibelixLogin_Event, IDisposable
    {
        #region "__MibelixLogin_Event Members"

        #region "Private Members"

        #region "Fields"

        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Helpers for both events share this list, so its count mixes Notify and Message
        /// subscriptions.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        #endregion

        #region "Methods"

        private void Init()
        {
            IConnectionPoint ppCP = null;
            // The byte array forms the id of the source interface to look up; FindConnectionPoint
            // fails if the container has no connection point for it.
            Guid UUIDForSourceInterface = new Guid(new byte[] { 0xa1, 5, 0x8f, 0x26, 0x48, 0x22, 0xc7, 0x47, 0x9b, 0xea, 0xbb, 50, 0xab, 150, 0x18, 0x71 });
            m_ConnectionPointContainer.FindConnectionPoint(ref UUIDForSourceInterface, out ppCP);
            m_ConnectionPoint = ppCP;
            // Init runs only when m_ConnectionPoint is null, and in those cases the list is also
            // null, so no listed helpers are replaced here.
            m_aEventSinkHelpers = new ArrayList();
        }
        #endregion
        #endregion

        #region "Public Members"

        #region "Methods"

        public void add_Notify(__MibelixLogin_NotifyEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                __MibelixLogin_SinkHelper helper = new __MibelixLogin_SinkHelper();
                int num = 0;
                // Advise hands the helper to the COM object and returns the cookie that Unadvise
                // needs later. The handler is stored and the helper listed only after Advise
                // returns, so a failed Advise leaves the list unchanged.
                m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_NotifyDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        public void remove_Notify(__MibelixLogin_NotifyEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            __MibelixLogin_SinkHelper helper = (__MibelixLogin_SinkHelper)m_aEventSinkHelpers[index];
                            // Only the first helper whose delegate equals handler is removed.
                            // Delegate equality compares target and method, so the same method on
                            // the same object matches even through a new delegate instance.
                            if ((helper.m_NotifyDelegate != null) && helper.m_NotifyDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt. With 2 helpers listed, removing
                                // one leaves the connection open; with 1, the list is now empty
                                // and the connection point is released.
                                if (count > 1)
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                    }
                }
            }
        }

        public void add_Message(__MibelixLogin_MessageEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                __MibelixLogin_SinkHelper helper = new __MibelixLogin_SinkHelper();
                int num = 0;
                m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_MessageDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Follows the same steps as remove_Notify, matching on m_MessageDelegate instead.
        /// </summary>
        public void remove_Message(__MibelixLogin_MessageEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            __MibelixLogin_SinkHelper helper = (__MibelixLogin_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_MessageDelegate != null) && helper.m_MessageDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    break;
                                }
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region "IDisposable Members"

        #region "Public Members"

        #region "Methods"
        public void Dispose()
        {
            // Finalize runs the cleanup now, and SuppressFinalize then keeps the garbage collector
            // from running it a second time.
            Finalize();
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

        #endregion

        #region "EventProvider Members"

        #region "Public Members"

        #region "Methods"

        public __MibelixLogin_EventProvider(object obj)
        {
            // The cast throws if obj does not implement IConnectionPointContainer; no connection
            // point is looked up until the first add.
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }

        #endregion
        #endregion
        #endregion
    }
}
