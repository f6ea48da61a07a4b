/*
 * Connects .NET Progress handlers to the COM object's connection point. The constructor stores the
 * object as an IConnectionPointContainer, and the first add_Progress looks up the connection
 * point. Each added handler gets its own sink helper, which is advised on the connection point and
 * kept in a list with its cookie. remove_Progress finds a sink by delegate equality, unadvises it,
 * and releases the connection point once the last sink is gone. Both paths lock on the provider
 * instance, so adds and removes never interleave.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace TalvaTec;

internal sealed partial class __MIBELIXTicker_EventProvider : __MIBELIXTicker_Event, IDisposable
{
    /// <summary>
    /// Set only by the constructor; Init needs it to look up the connection point.
    /// </summary>
    private IConnectionPointContainer m_ConnectionPointContainer;

    /// <summary>
    /// The currently advised sink helpers in the order they were added; null before Init and again
    /// after the last handler is removed.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;

    /// <summary>
    /// Null means not connected, and add_Progress uses that to decide whether Init must run.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
        checked
        {
            // The interface ID of the source interface whose connection point is requested.
            Guid guid = new Guid(new byte[16]
            {
                77,
                203,
                43,
                9,
                224,
                129,
                79,
                73,
                128,
                116,
                138,
                62,
                246,
                122,
                242,
                99
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out IConnectionPoint ppCP);
            m_ConnectionPoint = ppCP;
            // Init creates a new list each time it runs, so sinks from an earlier connection are
            // never mixed in.
            m_aEventSinkHelpers = new ArrayList();
        }
    }

    public void add_Progress(__MIBELIXTicker_ProgressEventHandler handler)
    {
        Monitor.Enter(this);
        try
        {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            // There is one sink per handler, so adding the same delegate twice advises two sinks,
            // and one remove_Progress drops only one of them.
            __MIBELIXTicker_SinkHelper obj = new __MIBELIXTicker_SinkHelper();
            m_ConnectionPoint.Advise(obj, out var pdwCookie);
            // The cookie is stored because Unadvise needs it to detach exactly this sink.
            obj.m_dwCookie = pdwCookie;
            obj.m_ProgressDelegate = handler;
            m_aEventSinkHelpers.Add(obj);
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public void remove_Progress(__MIBELIXTicker_ProgressEventHandler handler)
    {
        Monitor.Enter(this);
        try
        {
            unchecked
            {
                checked
                {
                    // Null means nothing was added yet or every sink has already been removed, so
                    // there is nothing to do.
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                __MIBELIXTicker_SinkHelper obj = (__MIBELIXTicker_SinkHelper)m_aEventSinkHelpers[num];
                                // Matching is by delegate equality, so removing a handler that was
                                // never added leaves everything unchanged.
                                if (obj.m_ProgressDelegate != null && ((obj.m_ProgressDelegate.Equals(handler) ? 1 : 0) & 0xFF) != 0)
                                {
                                    m_aEventSinkHelpers.RemoveAt(num);
                                    m_ConnectionPoint.Unadvise(obj.m_dwCookie);
                                    // count is the size before removal. For example, with two
                                    // sinks count is 2, so the loop stops after removing one and
                                    // the connection stays open for the other.
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // The last sink is gone, so release the connection point and
                                    // null both fields; the next add_Progress will then run Init
                                    // again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                                num++;
                            }
                            while (num < count);
                        }
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    public __MIBELIXTicker_EventProvider(object RHS)
    {
        m_ConnectionPointContainer = (IConnectionPointContainer)RHS;
    }

    public void Dispose()
    {
        checked
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
