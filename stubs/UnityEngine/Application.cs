// Stand-in for Unity's Application: the platform is this machine's unless a test sets it, and
// persistentDataPath is the folder named by UNITY_PERSISTENT_DATA_PATH, so runs and tests can
// keep their saves apart.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
    }

    public static class Application
    {
        private static RuntimePlatform? platformSet;
        private static SystemLanguage? languageSet;

        static Application()
        {
            Engine.resetters.Add(() =>
            {
                platformSet = null;
                languageSet = null;
            });
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (platformSet.HasValue)
                    return platformSet.Value;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                    return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
            // Unlike Unity, where platform is read-only, a test can set it, and the set value
            // holds until Engine.Reset.
            set { platformSet = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (languageSet.HasValue)
                    return languageSet.Value;
                // Only Russian and English are told apart; every other UI language gives Unknown,
                // where Unity names many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru":
                        return SystemLanguage.Russian;
                    case "en":
                        return SystemLanguage.English;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
            set { languageSet = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adventure-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
