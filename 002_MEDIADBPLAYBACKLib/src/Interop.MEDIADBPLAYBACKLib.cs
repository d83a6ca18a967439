/*
 * Lets .NET code subscribe to a COM control's six playback events through a connection point.
 * Adding a handler to _IMediaPlayBackEvents_Event lands in an add_ method of the provider, which
 * on first use finds the connection point on the control, creates one sink helper per handler,
 * advises it and keeps it in a list. The control then calls each advised sink's interface methods,
 * and each helper forwards only to the one delegate it holds. Removing a handler unadvises the
 * first helper whose delegate matches; removing the last one drops the connection point and list
 * so the next add looks them up again, and Dispose unadvises whatever remains.
 */
using System;
using System.Runtime.InteropServices;

namespace MEDIADBPLAYBACKLib
{
    internal sealed partial class _IMediaPlayBackEvents_EventProvider : _IMediaPlayBackEvents_Event, IDisposable
    {
        /// <summary>
        /// The control passed to the constructor. It is set once and kept, so Init can find the
        /// connection point again after the last handler has been removed.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Every advised helper across all six events, in the order added. It is null before the
        /// first add and after the last remove, created together with m_ConnectionPoint and cleared
        /// together with it.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means no handler is connected; each add_ method tests it to decide whether Init
        /// must run first.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the events interface on the container and starts an
        /// empty helper list. Runs only under the lock, from an add_ method, while
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            Guid eventInterfaceId = new Guid(new byte[] { 0xad, 0x98, 0x98, 0x8c, 0x0, 0x4f, 0xc9, 0x49, 0xbc, 0xa5, 0x99, 0x25, 0x5a, 0x6e, 0x39, 0x8d });
            // The out parameter writes straight into the field, so once this lookup succeeds,
            // later add_ calls skip Init.
            m_ConnectionPointContainer.FindConnectionPoint(ref eventInterfaceId, out m_ConnectionPoint);

            // Created after the lookup, so the list exists whenever m_ConnectionPoint has been set
            // here.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Connects one handler. Every call advises a new sink, even for a delegate already added,
        /// so adding the same handler twice makes two connections and the control calls it twice
        /// per event.
        /// </summary>
        public void add_OnRequestNextPlayFileName(_IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler d)
        {
            // Locks on the provider itself. All add_, remove_ and Finalize methods share this
            // lock, so the list and the connection point change on one thread at a time.
            System.Threading.Monitor.Enter(this);
            try
            {
                // This is the first handler of any event, or the first after the last was removed:
                // look up the connection point and start a fresh list.
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                // Advise hands back the cookie that Unadvise needs later. The delegate is set only
                // after this, so an event raised in between reaches a helper whose fields are all
                // null and is ignored.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                // Only this one field is set, so this helper answers this event alone and ignores
                // the other five the control also sends it.
                sinkHelper.m_OnRequestNextPlayFileNameDelegate = d;

                // Added only after Advise has returned; if Advise throws, the helper is dropped
                // and the list is unchanged.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Disconnects the first helper whose delegate equals d, then stops, so a handler added
        /// twice needs two removes. If no helper matches, or nothing was ever added, nothing
        /// happens.
        /// </summary>
        public void remove_OnRequestNextPlayFileName(_IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The list is null while nothing is connected, so the count is zero, the loop does
                // not run, and removing an unknown handler changes nothing.
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Helpers made for other events hold null here and are skipped. Delegate
                    // Equals compares target and method, so a new delegate made from the same
                    // method on the same object matches.
                    if (null != sinkHelper.m_OnRequestNextPlayFileNameDelegate && sinkHelper.m_OnRequestNextPlayFileNameDelegate.Equals(d))
                    {
                        // Taken out of the list before Unadvise. The loop breaks right after, so
                        // the shifted indexes are never read.
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        // count is the size before RemoveAt. With two helpers, count is 2 and one
                        // stays connected. With one, count is 1, the list is now empty, and both
                        // fields are cleared so the next add runs Init again.
                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same steps as add_OnRequestNextPlayFileName, storing the handler in the click field.
        /// </summary>
        public void add_OnClick(_IMediaPlayBackEvents_OnClickEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                sinkHelper.m_OnClickDelegate = d;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same matching and cleanup as remove_OnRequestNextPlayFileName, comparing the click
        /// field.
        /// </summary>
        public void remove_OnClick(_IMediaPlayBackEvents_OnClickEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (null != sinkHelper.m_OnClickDelegate && sinkHelper.m_OnClickDelegate.Equals(d))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same steps as add_OnRequestNextPlayFileName, storing the handler in the AVI file name
        /// field.
        /// </summary>
        public void add_OnRequestAVIFileName(_IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                sinkHelper.m_OnRequestAVIFileNameDelegate = d;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same matching and cleanup as remove_OnRequestNextPlayFileName, comparing the AVI file
        /// name field.
        /// </summary>
        public void remove_OnRequestAVIFileName(_IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (null != sinkHelper.m_OnRequestAVIFileNameDelegate && sinkHelper.m_OnRequestAVIFileNameDelegate.Equals(d))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same steps as add_OnRequestNextPlayFileName, storing the handler in the AVI notify
        /// field.
        /// </summary>
        public void add_OnAVINotify(_IMediaPlayBackEvents_OnAVINotifyEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                sinkHelper.m_OnAVINotifyDelegate = d;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same matching and cleanup as remove_OnRequestNextPlayFileName, comparing the AVI notify
        /// field.
        /// </summary>
        public void remove_OnAVINotify(_IMediaPlayBackEvents_OnAVINotifyEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (null != sinkHelper.m_OnAVINotifyDelegate && sinkHelper.m_OnAVINotifyDelegate.Equals(d))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same steps as add_OnRequestNextPlayFileName, storing the handler in the time field.
        /// </summary>
        public void add_OnNotifyTime(_IMediaPlayBackEvents_OnNotifyTimeEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                sinkHelper.m_OnNotifyTimeDelegate = d;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same matching and cleanup as remove_OnRequestNextPlayFileName, comparing the time field.
        /// </summary>
        public void remove_OnNotifyTime(_IMediaPlayBackEvents_OnNotifyTimeEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (null != sinkHelper.m_OnNotifyTimeDelegate && sinkHelper.m_OnNotifyTimeDelegate.Equals(d))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same steps as add_OnRequestNextPlayFileName, storing the handler in the playback status
        /// field.
        /// </summary>
        public void add_OnPlaybackStatus(_IMediaPlayBackEvents_OnPlaybackStatusEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint)
                    Init();

                _IMediaPlayBackEvents_SinkHelper sinkHelper = new _IMediaPlayBackEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);

                sinkHelper.m_OnPlaybackStatusDelegate = d;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same matching and cleanup as remove_OnRequestNextPlayFileName, comparing the playback
        /// status field.
        /// </summary>
        public void remove_OnPlaybackStatus(_IMediaPlayBackEvents_OnPlaybackStatusEventHandler d)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int count = null != m_aEventSinkHelpers ? m_aEventSinkHelpers.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    _IMediaPlayBackEvents_SinkHelper sinkHelper = (_IMediaPlayBackEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if (null != sinkHelper.m_OnPlaybackStatusDelegate && sinkHelper.m_OnPlaybackStatusDelegate.Equals(d))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                        if (count <= 1)
                        {
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Keeps the control for later lookups; nothing is connected until the first add. The cast
        /// throws InvalidCastException if cntr does not implement the container interface.
        /// </summary>
        public _IMediaPlayBackEvents_EventProvider(Object cntr)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)cntr;
        }
        /// <summary>
        /// Closes every remaining connection through Finalize, then tells the GC not to run a
        /// finalizer for this object. A second call finds m_ConnectionPoint null and does nothing.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The events interface's members, each passed on to the add_ or remove_ method above; and
    /// Finalize, which Dispose calls.
    /// </summary>
    internal sealed partial class _IMediaPlayBackEvents_EventProvider
    {
        /// <summary>
        /// These are explicit implementations, so handlers reach them only through a reference
        /// typed as _IMediaPlayBackEvents_Event.
        /// </summary>
        event _IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler _IMediaPlayBackEvents_Event.OnRequestNextPlayFileName
        {
            add { add_OnRequestNextPlayFileName(value); }
            remove { remove_OnRequestNextPlayFileName(value); }
        }
        event _IMediaPlayBackEvents_OnClickEventHandler _IMediaPlayBackEvents_Event.OnClick
        {
            add { add_OnClick(value); }
            remove { remove_OnClick(value); }
        }
        event _IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler _IMediaPlayBackEvents_Event.OnRequestAVIFileName
        {
            add { add_OnRequestAVIFileName(value); }
            remove { remove_OnRequestAVIFileName(value); }
        }
        event _IMediaPlayBackEvents_OnAVINotifyEventHandler _IMediaPlayBackEvents_Event.OnAVINotify
        {
            add { add_OnAVINotify(value); }
            remove { remove_OnAVINotify(value); }
        }
        event _IMediaPlayBackEvents_OnNotifyTimeEventHandler _IMediaPlayBackEvents_Event.OnNotifyTime
        {
            add { add_OnNotifyTime(value); }
            remove { remove_OnNotifyTime(value); }
        }
        event _IMediaPlayBackEvents_OnPlaybackStatusEventHandler _IMediaPlayBackEvents_Event.OnPlaybackStatus
        {
            add { add_OnPlaybackStatus(value); }
            remove { remove_OnPlaybackStatus(value); }
        }

        /// <summary>
        /// Unadvises every helper still connected and drops both fields, as the last remove does.
        /// A plain method, since C# lets no destructor be called by name.
        /// </summary>
        private void Finalize()
        {
            // Same lock as the add_ and remove_ methods, so Dispose cannot interleave with a
            // handler being added or removed.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null while nothing is connected, so there is nothing to let go of.
                if (null != m_ConnectionPoint)
                {
                    // Each helper holds its own cookie, so every connection made by an add_ method
                    // is closed, whatever event it served.
                    foreach (_IMediaPlayBackEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                    // Cleared just as after the last remove, so a later add would connect again
                    // through Init.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Video export notice codes; they pass as cast numbers.
    /// </summary>
    public enum EAVINotifyStatusCode
    {
    }

    /// <summary>
    /// Time notice kinds; they pass as cast numbers.
    /// </summary>
    public enum ENotifyTimeType
    {
    }

    /// <summary>
    /// Playback status codes; they pass as cast numbers.
    /// </summary>
    public enum ENotifyStatusCode
    {
    }

    /// <summary>
    /// The sink interface that the control calls through its connection point; its IID is the
    /// one that Init looks up.
    /// </summary>
    [Guid("8C9898AD-4F00-49C9-BCA5-99255A6E398D")]
    public interface _IMediaPlayBackEvents
    {
        void OnRequestNextPlayFileName();
        void OnClick();
        /// <summary>
        /// The two times arrive as plain objects, and the helper passes them on to the handler as
        /// they are.
        /// </summary>
        void OnRequestAVIFileName(object pvStartTime, object pvEndTime);
        void OnAVINotify(EAVINotifyStatusCode eCode, int lParam1, int lParam2);
        void OnNotifyTime(ENotifyTimeType eCode, object pvTime);
        void OnPlaybackStatus(ENotifyStatusCode eStatusCode, int lParam1, int lParam2);
    }

    /// <summary>
    /// One delegate type per event, with the same parameters as the matching sink method, so the
    /// helper can forward the arguments exactly as they arrive.
    /// </summary>
    public delegate void _IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler();
    public delegate void _IMediaPlayBackEvents_OnClickEventHandler();
    public delegate void _IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler(object pvStartTime, object pvEndTime);
    public delegate void _IMediaPlayBackEvents_OnAVINotifyEventHandler(EAVINotifyStatusCode eCode, int lParam1, int lParam2);
    public delegate void _IMediaPlayBackEvents_OnNotifyTimeEventHandler(ENotifyTimeType eCode, object pvTime);
    public delegate void _IMediaPlayBackEvents_OnPlaybackStatusEventHandler(ENotifyStatusCode eStatusCode, int lParam1, int lParam2);

    /// <summary>
    /// The control's six events for .NET handlers. The COM runtime creates the provider named in
    /// the attribute for a control, passing the control as cntr.
    /// </summary>
    [ComEventInterface(typeof(_IMediaPlayBackEvents), typeof(_IMediaPlayBackEvents_EventProvider))]
    public interface _IMediaPlayBackEvents_Event
    {
        event _IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler OnRequestNextPlayFileName;
        event _IMediaPlayBackEvents_OnClickEventHandler OnClick;
        event _IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler OnRequestAVIFileName;
        event _IMediaPlayBackEvents_OnAVINotifyEventHandler OnAVINotify;
        event _IMediaPlayBackEvents_OnNotifyTimeEventHandler OnNotifyTime;
        event _IMediaPlayBackEvents_OnPlaybackStatusEventHandler OnPlaybackStatus;
    }

    /// <summary>
    /// The sink advised for one handler: the provider sets the cookie and one delegate field, and
    /// each event calls its delegate when that field is set.
    /// </summary>
    internal sealed class _IMediaPlayBackEvents_SinkHelper : _IMediaPlayBackEvents
    {
        /// <summary>
        /// Set by Advise in an add_ method and read back by Unadvise in a remove_ method or
        /// Finalize. It identifies this helper's connection.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// The provider sets exactly one of these six fields per helper; the rest stay null.
        /// </summary>
        public _IMediaPlayBackEvents_OnRequestNextPlayFileNameEventHandler m_OnRequestNextPlayFileNameDelegate;
        public _IMediaPlayBackEvents_OnClickEventHandler m_OnClickDelegate;
        public _IMediaPlayBackEvents_OnRequestAVIFileNameEventHandler m_OnRequestAVIFileNameDelegate;
        public _IMediaPlayBackEvents_OnAVINotifyEventHandler m_OnAVINotifyDelegate;
        public _IMediaPlayBackEvents_OnNotifyTimeEventHandler m_OnNotifyTimeDelegate;
        public _IMediaPlayBackEvents_OnPlaybackStatusEventHandler m_OnPlaybackStatusDelegate;

        /// <summary>
        /// Each forwarding method checks its field first, because the control calls every sink for
        /// each event, and helpers made for other events hold null here.
        /// </summary>
        public void OnRequestNextPlayFileName()
        {
            if (null != m_OnRequestNextPlayFileNameDelegate)
                m_OnRequestNextPlayFileNameDelegate();
        }
        public void OnClick()
        {
            if (null != m_OnClickDelegate)
                m_OnClickDelegate();
        }
        public void OnRequestAVIFileName(object pvStartTime, object pvEndTime)
        {
            if (null != m_OnRequestAVIFileNameDelegate)
                m_OnRequestAVIFileNameDelegate(pvStartTime, pvEndTime);
        }
        public void OnAVINotify(EAVINotifyStatusCode eCode, int lParam1, int lParam2)
        {
            if (null != m_OnAVINotifyDelegate)
                m_OnAVINotifyDelegate(eCode, lParam1, lParam2);
        }
        public void OnNotifyTime(ENotifyTimeType eCode, object pvTime)
        {
            if (null != m_OnNotifyTimeDelegate)
                m_OnNotifyTimeDelegate(eCode, pvTime);
        }
        public void OnPlaybackStatus(ENotifyStatusCode eStatusCode, int lParam1, int lParam2)
        {
            if (null != m_OnPlaybackStatusDelegate)
                m_OnPlaybackStatusDelegate(eStatusCode, lParam1, lParam2);
        }
    }
}
