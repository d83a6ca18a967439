using System;
using System.Collections.Generic;
using MEDIADBPLAYBACKLib;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the event provider, reached as the program reaches it: through the events
    /// interface that the stand-in control hands out, with events fired by the control.
    /// </summary>
    public class EventProviderTests
    {
        private readonly PlaybackControlStub m_Control = new PlaybackControlStub();
        private readonly _IMediaPlayBackEvents_Event m_Events;
        private readonly List<string> m_Calls = new List<string>();

        public EventProviderTests()
        {
            m_Events = m_Control.GetEvents();
        }

        /// <summary>
        /// Adds a handler to each of the six events, recording the event's name and values.
        /// </summary>
        private void SubscribeAll()
        {
            m_Events.OnRequestNextPlayFileName += () => m_Calls.Add("next");
            m_Events.OnClick += () => m_Calls.Add("click");
            m_Events.OnRequestAVIFileName += (start, end) => m_Calls.Add("request " + start + " " + end);
            m_Events.OnAVINotify += (code, p1, p2) => m_Calls.Add("avi " + (int)code + " " + p1 + " " + p2);
            m_Events.OnNotifyTime += (code, time) => m_Calls.Add("time " + (int)code + " " + time);
            m_Events.OnPlaybackStatus += (code, p1, p2) => m_Calls.Add("status " + (int)code + " " + p1 + " " + p2);
        }

        /// <summary>
        /// Fires each of the six events once, each with values of its own.
        /// </summary>
        private void FireAll()
        {
            m_Control.FireOnRequestNextPlayFileName();
            m_Control.FireOnClick();
            m_Control.FireOnRequestAVIFileName("1", "2");
            m_Control.FireOnAVINotify((EAVINotifyStatusCode)3, 4, 5);
            m_Control.FireOnNotifyTime((ENotifyTimeType)6, "7");
            m_Control.FireOnPlaybackStatus((ENotifyStatusCode)8, 9, 10);
        }

        [Fact]
        public void Subscribe_EachEventReachesOnlyItsOwnHandlerWithItsValues()
        {
            SubscribeAll();

            FireAll();

            Assert.Equal(new[] { "next", "click", "request 1 2", "avi 3 4 5", "time 6 7", "status 8 9 10" }, m_Calls);
        }

        private void First()
        {
            m_Calls.Add("first");
        }

        private void Second()
        {
            m_Calls.Add("second");
        }

        [Fact]
        public void Unsubscribe_RemovesOneSubscriptionOfAnEqualHandler()
        {
            // Before the first add nothing is connected, and a remove on any event changes nothing.
            m_Events.OnRequestNextPlayFileName -= First;
            m_Events.OnClick -= First;
            m_Events.OnRequestAVIFileName -= (start, end) => { };
            m_Events.OnAVINotify -= (code, p1, p2) => { };
            m_Events.OnNotifyTime -= (code, time) => { };
            m_Events.OnPlaybackStatus -= (code, p1, p2) => { };

            // Each += and -= makes a new delegate of the method, as a caller's code does.
            m_Events.OnClick += First;
            m_Events.OnClick += Second;
            m_Events.OnClick += Second;
            m_Control.FireOnClick();
            Assert.Equal(new[] { "first", "second", "second" }, m_Calls);

            m_Calls.Clear();
            m_Events.OnClick -= Second;
            m_Control.FireOnClick();
            Assert.Equal(new[] { "first", "second" }, m_Calls);

            // A handler that was never added, on this event or another, changes nothing.
            m_Calls.Clear();
            m_Events.OnClick -= () => m_Calls.Add("never added");
            m_Events.OnRequestNextPlayFileName -= First;
            m_Control.FireOnClick();
            Assert.Equal(new[] { "first", "second" }, m_Calls);

            m_Calls.Clear();
            m_Events.OnClick -= Second;
            m_Control.FireOnClick();
            Assert.Equal(new[] { "first" }, m_Calls);
        }

        [Fact]
        public void Unsubscribe_AfterTheLastHandlerAnAddConnectsAgain()
        {
            _IMediaPlayBackEvents_OnPlaybackStatusEventHandler handler = (code, p1, p2) => m_Calls.Add("old");
            m_Events.OnPlaybackStatus += handler;
            m_Events.OnPlaybackStatus -= handler;

            m_Events.OnPlaybackStatus += (code, p1, p2) => m_Calls.Add("new");
            m_Control.FireOnPlaybackStatus((ENotifyStatusCode)1, 2, 3);

            Assert.Equal(new[] { "new" }, m_Calls);
        }

        [Fact]
        public void Dispose_LetsGoOfEveryHandler()
        {
            SubscribeAll();

            ((IDisposable)m_Events).Dispose();
            FireAll();
            // With nothing connected, a second Dispose has nothing to let go of.
            ((IDisposable)m_Events).Dispose();

            Assert.Empty(m_Calls);
        }
    }
}
