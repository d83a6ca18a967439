using System;
using AxMEDIADBPLAYBACKLib;
using MEDIADBPLAYBACKLib;
using Stubs;

namespace Example
{
    /// <summary>
    /// Subscribes one handler to each of the control's events, then fires, removes and disposes as
    /// standard input says. The handlers play the ActiveX wrapper control's part.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            PlaybackControlStub control = new PlaybackControlStub();
            // The provider is created with this control as its container, and every subscribe,
            // remove and dispose below goes through it.
            _IMediaPlayBackEvents_Event events = control.GetEvents();
            events.OnRequestNextPlayFileName += OnRequestNextPlayFileName;
            events.OnClick += OnClick;
            events.OnRequestAVIFileName += OnRequestAVIFileName;
            events.OnAVINotify += OnAVINotify;
            events.OnNotifyTime += OnNotifyTime;
            events.OnPlaybackStatus += OnPlaybackStatus;

            string line;
            // ReadLine returns null at the end of input, which ends the loop.
            while (null != (line = System.Console.ReadLine()))
            {
                // Runs of spaces give no empty words, and a blank line gives no words at all, so
                // it falls to the default case with an empty command.
                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // The command word with its count of values picks the action, so a line with
                // too few or too many values is unknown.
                string command = 0 < words.Length ? words[0] + " " + (words.Length - 1) : "";
                // int.Parse throws FormatException for a value that isn't a number, and the catch
                // prints that line as unknown, like a bad command.
                try
                {
                    switch (command)
                    {
                        case "next 0": control.FireOnRequestNextPlayFileName(); break;
                        case "click 0": control.FireOnClick(); break;
                        // The two words go as strings into the object parameters, and the handler
                        // prints them as given.
                        case "request 2": control.FireOnRequestAVIFileName(words[1], words[2]); break;
                        // The numbers are cast to the enum without a range check. For example,
                        // "avi 3 4 5" has the key "avi 3" and prints "OnAVINotify 3 4 5", whether
                        // or not 3 names a member.
                        case "avi 3": control.FireOnAVINotify((EAVINotifyStatusCode)int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])); break;
                        case "time 2": control.FireOnNotifyTime((ENotifyTimeType)int.Parse(words[1]), words[2]); break;
                        case "status 3": control.FireOnPlaybackStatus((ENotifyStatusCode)int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])); break;
                        // After Dispose, fired events reach no handler.
                        case "dispose 0": ((IDisposable)events).Dispose(); break;
                        // The whole line is passed along so that an unknown event name prints the
                        // same unknown message.
                        case "remove 1": Remove(events, words[1], line); break;
                        default: System.Console.WriteLine("unknown: " + line); break;
                    }
                }
                catch (FormatException)
                {
                    System.Console.WriteLine("unknown: " + line);
                }
            }
        }

        /// <summary>
        /// Removes the handler of the event that the command's word names.
        /// </summary>
        private static void Remove(_IMediaPlayBackEvents_Event events, string name, string line)
        {
            switch (name)
            {
                // Each -= makes a new delegate of the same static method, which equals the one
                // added, so it removes one subscription. With none left, it changes nothing.
                case "next": events.OnRequestNextPlayFileName -= OnRequestNextPlayFileName; break;
                case "click": events.OnClick -= OnClick; break;
                case "request": events.OnRequestAVIFileName -= OnRequestAVIFileName; break;
                case "avi": events.OnAVINotify -= OnAVINotify; break;
                case "time": events.OnNotifyTime -= OnNotifyTime; break;
                case "status": events.OnPlaybackStatus -= OnPlaybackStatus; break;
                default: System.Console.WriteLine("unknown: " + line); break;
            }
        }

        private static void OnRequestNextPlayFileName()
        {
            System.Console.WriteLine("OnRequestNextPlayFileName");
        }

        private static void OnClick()
        {
            System.Console.WriteLine("OnClick");
        }

        private static void OnRequestAVIFileName(object pvStartTime, object pvEndTime)
        {
            // The values are packed into the event object, then read back from its fields for
            // printing.
            _IMediaPlayBackEvents_OnRequestAVIFileNameEvent e = new _IMediaPlayBackEvents_OnRequestAVIFileNameEvent(pvStartTime, pvEndTime);
            System.Console.WriteLine("OnRequestAVIFileName " + e.pvStartTime + " " + e.pvEndTime);
        }

        private static void OnAVINotify(EAVINotifyStatusCode eCode, int lParam1, int lParam2)
        {
            _IMediaPlayBackEvents_OnAVINotifyEvent e = new _IMediaPlayBackEvents_OnAVINotifyEvent(eCode, lParam1, lParam2);
            System.Console.WriteLine("OnAVINotify " + (int)e.eCode + " " + e.lParam1 + " " + e.lParam2);
        }

        private static void OnNotifyTime(ENotifyTimeType eCode, object pvTime)
        {
            _IMediaPlayBackEvents_OnNotifyTimeEvent e = new _IMediaPlayBackEvents_OnNotifyTimeEvent(eCode, pvTime);
            System.Console.WriteLine("OnNotifyTime " + (int)e.eCode + " " + e.pvTime);
        }

        private static void OnPlaybackStatus(ENotifyStatusCode eStatusCode, int lParam1, int lParam2)
        {
            _IMediaPlayBackEvents_OnPlaybackStatusEvent e = new _IMediaPlayBackEvents_OnPlaybackStatusEvent(eStatusCode, lParam1, lParam2);
            System.Console.WriteLine("OnPlaybackStatus " + (int)e.eStatusCode + " " + e.lParam1 + " " + e.lParam2);
        }
    }
}
