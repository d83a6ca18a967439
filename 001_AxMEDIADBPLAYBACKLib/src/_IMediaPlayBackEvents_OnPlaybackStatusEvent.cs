/*
 * Holds one playback status event as public fields, the status code and two integer parameters,
 * each set by the constructor from its matching argument.
 */
namespace AxMEDIADBPLAYBACKLib
{
    public class _IMediaPlayBackEvents_OnPlaybackStatusEvent
    {
        
        public MEDIADBPLAYBACKLib.ENotifyStatusCode eStatusCode;
        
        public int lParam1;
        
        public int lParam2;
        
        public _IMediaPlayBackEvents_OnPlaybackStatusEvent(MEDIADBPLAYBACKLib.ENotifyStatusCode eStatusCode, int lParam1, int lParam2)
        {
            this.eStatusCode = eStatusCode;
            this.lParam1 = lParam1;
            this.lParam2 = lParam2;
        }
    }
}
