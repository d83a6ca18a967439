/*
 * Holds the three values of one AVI notify event, a status code and two integer parameters, which
 * the constructor copies into public fields.
 */
namespace AxMEDIADBPLAYBACKLib
{
    public class _IMediaPlayBackEvents_OnAVINotifyEvent
    {
        
        public MEDIADBPLAYBACKLib.EAVINotifyStatusCode eCode;
        
        public int lParam1;
        
        public int lParam2;
        
        public _IMediaPlayBackEvents_OnAVINotifyEvent(MEDIADBPLAYBACKLib.EAVINotifyStatusCode eCode, int lParam1, int lParam2)
        {
            this.eCode = eCode;
            this.lParam1 = lParam1;
            this.lParam2 = lParam2;
        }
    }
}
