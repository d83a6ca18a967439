/*
 * Carries one notify-time event: a time-type code plus the time itself, kept as an untyped object
 * that readers must cast.
 */
namespace AxMEDIADBPLAYBACKLib
{
    public class _IMediaPlayBackEvents_OnNotifyTimeEvent
    {
        
        public MEDIADBPLAYBACKLib.ENotifyTimeType eCode;
        
        public object pvTime;

        public _IMediaPlayBackEvents_OnNotifyTimeEvent(MEDIADBPLAYBACKLib.ENotifyTimeType eCode, object pvTime)
        {
            this.eCode = eCode;
            this.pvTime = pvTime;
        }
    }
}
