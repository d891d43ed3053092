// Stand-in for UnityEngine.SystemInfo and SleepTimeout: a fixed mid-range device, so that runs are deterministic.
namespace UnityEngine
{
    public static class SystemInfo
    {
        // Megabytes.
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;

        // Megahertz.
        public static int processorFrequency => 2000;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
