// Stand-in for the device API: the answers of ActiveXObject.IsSupport.
namespace MicroStar.OverClock.ActiveX.method
{
    public class XVersion
    {
        public enum SupportType
        {
            SUPPORT,
            NOT_FIND,
            NOT_SUPPORT,
            NOT_COMPATIBLE,
        }
    }
}
