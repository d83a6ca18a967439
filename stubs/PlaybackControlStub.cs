// Stand-in for the native ActiveX playback control, a device and renderer that can't be had
// here. It keeps the control's one event connection point, fires the control's six events on
// the sinks advised to it, and does the COM runtime's part of creating the event provider.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MEDIADBPLAYBACKLib;

namespace Stubs
{
    public class PlaybackControlStub : UCOMIConnectionPointContainer, UCOMIConnectionPoint
    {
        /// <summary>
        /// CONNECT_E_NOCONNECTION: no such connection point, or no such cookie.
        /// </summary>
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        private readonly Dictionary<int, _IMediaPlayBackEvents> m_Sinks = new Dictionary<int, _IMediaPlayBackEvents>();
        private int m_NextCookie;

        /// <summary>
        /// The COM runtime's part: creates the provider that the events interface names, with
        /// this control as cntr. The provider is internal, so reflection makes it.
        /// </summary>
        public _IMediaPlayBackEvents_Event GetEvents()
        {
            ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)System.Attribute.GetCustomAttribute(typeof(_IMediaPlayBackEvents_Event), typeof(ComEventInterfaceAttribute));
            return (_IMediaPlayBackEvents_Event)System.Activator.CreateInstance(attribute.EventProvider, this);
        }

        public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
        {
            if (riid != typeof(_IMediaPlayBackEvents).GUID)
                throw new COMException("No such connection point.", CONNECT_E_NOCONNECTION);
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++m_NextCookie;
            m_Sinks.Add(pdwCookie, (_IMediaPlayBackEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            if (!m_Sinks.Remove(dwCookie))
                throw new COMException("No such cookie.", CONNECT_E_NOCONNECTION);
        }

        public void FireOnRequestNextPlayFileName()
        {
            Fire(sink => sink.OnRequestNextPlayFileName());
        }

        public void FireOnClick()
        {
            Fire(sink => sink.OnClick());
        }

        public void FireOnRequestAVIFileName(object pvStartTime, object pvEndTime)
        {
            Fire(sink => sink.OnRequestAVIFileName(pvStartTime, pvEndTime));
        }

        public void FireOnAVINotify(EAVINotifyStatusCode eCode, int lParam1, int lParam2)
        {
            Fire(sink => sink.OnAVINotify(eCode, lParam1, lParam2));
        }

        public void FireOnNotifyTime(ENotifyTimeType eCode, object pvTime)
        {
            Fire(sink => sink.OnNotifyTime(eCode, pvTime));
        }

        public void FireOnPlaybackStatus(ENotifyStatusCode eStatusCode, int lParam1, int lParam2)
        {
            Fire(sink => sink.OnPlaybackStatus(eStatusCode, lParam1, lParam2));
        }

        /// <summary>
        /// Calls every sink still advised; a handler may unadvise while the event is fired.
        /// </summary>
        private void Fire(Action<_IMediaPlayBackEvents> call)
        {
            foreach (int cookie in new List<int>(m_Sinks.Keys))
            {
                _IMediaPlayBackEvents sink;
                if (m_Sinks.TryGetValue(cookie, out sink))
                    call(sink);
            }
        }

        public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum)
        {
            throw new NotSupportedException();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotSupportedException();
        }

        public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC)
        {
            throw new NotSupportedException();
        }

        public void EnumConnections(out UCOMIEnumConnections ppEnum)
        {
            throw new NotSupportedException();
        }
    }
}
