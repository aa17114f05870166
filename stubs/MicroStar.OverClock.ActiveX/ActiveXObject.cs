// Stand-in for the device API: the vendor's driver is not available, so this object keeps
// the switches' states in memory and reports the machine's drives.
using MicroStar.OverClock.ActiveX.method;

namespace MicroStar.OverClock.ActiveX
{
    public class ActiveXObject
    {
        public XVersion.SupportType IsSupport
        {
            get { return XVersion.SupportType.SUPPORT; }
        }

        public XUSB USB { get; } = new XUSB();
        public XDisk DISK { get; } = new XDisk();
        public XSystem SYSTEM { get; } = new XSystem();
        public XTriggerMode TriggerMode { get; } = new XTriggerMode();
        public XGamingApp GAMINGAPP { get; } = new XGamingApp();

        /// <summary>
        /// Frees the performance counters that DISK opened.
        /// </summary>
        public void Release()
        {
            DISK.Release();
        }
    }
}
