// Stand-in for Unity's UnityEngine.SystemInfo (engine not available here): a fixed device id and this machine's OS.
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public partial class SystemInfo
    {
        /// <summary>
        /// The same string on every machine, unlike Unity's per-device id.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return "bookpainter-standin-device"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
