/*
 * Resolves the per-machine and per-user Unity data directories and the services configuration file
 * paths for the current OS, computing them once in the static constructor through Initialize, and
 * maps a path-like name to a mutex name. The cached remote configuration path is rebuilt on every
 * read from the user directory and PlatformHelper.CurrentEnvironment, so it follows later changes
 * to the environment name.
 */
using System;
using System.IO;

namespace Unity.Licensing.Platform.FileSystem
{
    public static class UnityPaths
    {
        static UnityPaths()
        {
            Initialize();
        }

        public static string UnityCommonDirectory { get; internal set; }
        public static string UnityUserDirectory { get; internal set; }
        public static string ServicesConfigurationFile { get; internal set; }
        public static string CachedRemoteServicesConfigurationFile { get => Path.Combine(UnityUserDirectory, "config", $"{PlatformHelper.CurrentEnvironment}.json"); }

        /// <summary>
        /// Windows values are assigned first from special folders and then overwritten on macOS or
        /// Linux. Together with the internal setters, this method lets the paths be recomputed
        /// after the static constructor has run.
        /// </summary>
        internal static void Initialize()
        {
            UnityCommonDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Unity");
            UnityUserDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Unity");
            if (PlatformHelper.IsOSX)
            {
                UnityCommonDirectory = Path.Combine("/", "Library", "Application Support", "Unity");
                UnityUserDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Unity");
            }
            else if (PlatformHelper.IsLinux)
            {
                // On Linux the common directory comes from LocalApplicationData and the user
                // directory from ApplicationData, both under unity3d/Unity.
                UnityCommonDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Unity");
                UnityUserDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Unity");
            }
            ServicesConfigurationFile = Path.Combine(UnityCommonDirectory, "config", "services-config.json");
            // On Linux the services configuration is not placed under UnityCommonDirectory but
            // under CommonApplicationData/unity3d/config.
            if (PlatformHelper.IsLinux)
            {
                ServicesConfigurationFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "unity3d", "config", "services-config.json");
            }
        }

        public static string GetMutexPath(string mutexName)
        {
            const string globalKernelPrefix = "Global";
            const char mutexNameSeparator = '.';

            string mutexPrefix = PlatformHelper.IsWindows ? globalKernelPrefix : string.Empty;
            // With '\' as separator, "\a\b\" trims to "a\b" and becomes "a.b", so Windows returns
            // "Global\a.b"; with '/' as separator, "/a/b/" gives "a.b", and combining with the
            // empty prefix leaves "a.b".
            string trimmedMutexName = mutexName.Trim(Path.DirectorySeparatorChar);
            string mangledMutexName = trimmedMutexName.Replace(Path.DirectorySeparatorChar, mutexNameSeparator);

            return Path.Combine(mutexPrefix, mangledMutexName);
        }
    }
}
