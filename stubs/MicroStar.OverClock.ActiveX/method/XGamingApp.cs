// Stand-in for the device API: VR mode kept in memory. It vouches for no VR hardware, so
// every support flag is false and no memory is reported.
namespace MicroStar.OverClock.ActiveX.method
{
    public class XGamingApp
    {
        public bool VRMode { get; private set; }
        public bool CPUVRSupport { get { return false; } }
        public bool MBOCSupport { get { return false; } }
        public bool VGAVRSupport { get { return false; } }
        /// <summary>
        /// In GB.
        /// </summary>
        public int MemorySize { get { return 0; } }

        public void SetVRMode(bool bEnable)
        {
            VRMode = bEnable;
        }
    }
}
