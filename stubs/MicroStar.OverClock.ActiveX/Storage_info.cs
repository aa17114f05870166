// Stand-in for the device API: one drive as DISK.Storages reports it.
namespace MicroStar.OverClock.ActiveX
{
    public class Storage_info
    {
        public string name;
        public int disk_index;
        /// <summary>
        /// Bytes per second.
        /// </summary>
        public ulong read;
        public ulong write;
    }
}
