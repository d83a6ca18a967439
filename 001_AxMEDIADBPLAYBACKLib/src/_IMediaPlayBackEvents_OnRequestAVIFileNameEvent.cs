/*
 * Carries the start and end times of a request for an AVI file name, both stored by the
 * constructor as untyped objects.
 */
namespace AxMEDIADBPLAYBACKLib
{
    public class _IMediaPlayBackEvents_OnRequestAVIFileNameEvent
    {
        
        public object pvStartTime;
        
        public object pvEndTime;

        public _IMediaPlayBackEvents_OnRequestAVIFileNameEvent(object pvStartTime, object pvEndTime)
        {
            this.pvStartTime = pvStartTime;
            this.pvEndTime = pvEndTime;
        }
    }
}
