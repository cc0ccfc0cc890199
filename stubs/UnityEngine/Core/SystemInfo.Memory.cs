// Stand-in for Unity's UnityEngine.SystemInfo (engine not available here): this machine's memory, in megabytes.
using System;

namespace UnityEngine
{
    public partial class SystemInfo
    {
        /// <summary>
        /// Uses the GC's available-memory figure, which can be lower than the device RAM Unity
        /// reports.
        /// </summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
