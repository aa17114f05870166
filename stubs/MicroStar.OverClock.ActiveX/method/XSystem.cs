// Stand-in for the device API: the system monitor switch, kept in memory.
namespace MicroStar.OverClock.ActiveX.method
{
    public class XSystem
    {
        public bool Monitor { get; private set; }

        public void SetMonitor(bool bEnable)
        {
            Monitor = bEnable;
        }
    }
}
