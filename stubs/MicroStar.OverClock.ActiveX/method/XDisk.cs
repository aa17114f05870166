// Stand-in for the device API: the storage and Optane switches kept in memory, and the
// machine's ready drives with the read/write speeds of their LogicalDisk performance counters.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MicroStar.OverClock.ActiveX.method
{
    public class XDisk
    {
        public enum UpdateType
        {
            StorageInfo,
        }

        /// <summary>
        /// Rate counters answer from two samples, so each one is kept from one update to the
        /// next. A counter that could not be opened is kept as null.
        /// </summary>
        private readonly Dictionary<string, PerformanceCounter> counters = new Dictionary<string, PerformanceCounter>();

        public bool Optimize { get; private set; }
        public bool OptaneVolume { get { return true; } }
        public bool OptaneDisk { get; private set; }
        /// <summary>
        /// Update replaces the list with a new one and never changes it in place, so a reader on
        /// another thread keeps a whole list.
        /// </summary>
        public List<Storage_info> Storages { get; private set; } = new List<Storage_info>();

        public void SetOptimize(bool bEnable)
        {
            Optimize = bEnable;
        }

        public void SetOptaneDisk(bool bEnable)
        {
            OptaneDisk = bEnable;
        }

        public void Update(UpdateType type)
        {
            List<Storage_info> storages = new List<Storage_info>();
            lock (counters)
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (!drive.IsReady)
                    {
                        continue;
                    }
                    // The counters' instance of "C:\" is "C:".
                    string instance = drive.Name.TrimEnd('\\');
                    storages.Add(new Storage_info
                    {
                        name = drive.Name,
                        // The drive letter's place in the alphabet, so an index stays with its drive.
                        disk_index = char.ToUpperInvariant(drive.Name[0]) - 'A',
                        read = Sample(instance, "Disk Read Bytes/sec"),
                        write = Sample(instance, "Disk Write Bytes/sec"),
                    });
                }
            }
            Storages = storages;
        }

        private ulong Sample(string instance, string counterName)
        {
            PerformanceCounter counter;
            if (!counters.TryGetValue(instance + counterName, out counter))
            {
                try
                {
                    counter = new PerformanceCounter("LogicalDisk", counterName, instance, true);
                    counter.NextValue();
                }
                catch (Exception)
                {
                    counter?.Dispose();
                    counter = null;
                }
                counters[instance + counterName] = counter;
            }
            try
            {
                return counter == null ? 0 : (ulong)counter.NextValue();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void Release()
        {
            lock (counters)
            {
                foreach (PerformanceCounter counter in counters.Values)
                {
                    counter?.Dispose();
                }
                counters.Clear();
            }
        }
    }
}
