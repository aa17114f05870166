// Stand-in for the device API: the USB speed-up switch, kept in memory.
namespace MicroStar.OverClock.ActiveX.method
{
    public class XUSB
    {
        public bool Optimize { get; private set; }

        public void SetOptimize(bool bEnable)
        {
            Optimize = bEnable;
        }
    }
}
