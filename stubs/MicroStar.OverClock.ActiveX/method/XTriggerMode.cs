// Stand-in for the device API: trigger mode and its preset, kept in memory.
namespace MicroStar.OverClock.ActiveX.method
{
    public class XTriggerMode
    {
        public enum TriggerModeType
        {
            TriggerModType_Gaming,
            TriggerModType_Office,
            TriggerModType_HomeTheater,
            TriggerModType_FileTransfer,
            TriggerModType_VideoEditing,
            TriggerModType_Autoset,
        }

        public bool Optimize { get; private set; }
        public TriggerModeType TriMode { get; private set; }

        public void SetOptimize(bool bEnable)
        {
            Optimize = bEnable;
        }

        public void SetTriggerMode(TriggerModeType mode)
        {
            TriMode = mode;
        }
    }
}
