// Stand-in for UnityEngine.Application: a player on this machine; persistentDataPath comes from the environment.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        IPhonePlayer,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        Catalan,
        English,
        Unknown
    }

    public static class Application
    {
        private static string dataPath;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Fixed here, whereas Unity reports the running platform and the system's language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version { get; set; } = "1.0";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string OpenedURL { get; private set; }
        public static bool QuitRequested { get; internal set; }

        // UNITY_PERSISTENT_DATA_PATH sets it, so that tests and runs each keep their own saves.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Path.GetTempPath(), "games-persistent");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// Only records the address, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => OpenedURL = url;

        /// <summary>
        /// Only sets a flag, whereas Unity's player quits.
        /// </summary>
        public static void Quit() => QuitRequested = true;
    }
}
