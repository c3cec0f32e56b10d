/*
 * Answers platform questions by querying RuntimeInformation on each access, and turns a bare pipe
 * name into an endpoint path from an OS-specific prefix and suffix. GetPipeFullPath joins those
 * parts, GetServerPipePath and PipeIsAlreadyOpened build on it, and PipeIsAlreadyOpened probes the
 * resulting path on disk. CurrentEnvironment holds a mutable environment name that UnityPaths
 * reads to name the cached configuration file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Unity.Licensing.Platform
{
    /// <summary>
    /// Platform API's helper.
    /// </summary>
    public static class PlatformHelper
    {
        /// <summary>
        /// If the current platform is windows.
        /// </summary>
        public static bool IsWindows { get { return RuntimeInformation.IsOSPlatform(OSPlatform.Windows); } }
        /// <summary>
        /// If the current platform is OSX.
        /// </summary>
        public static bool IsOSX { get { return RuntimeInformation.IsOSPlatform(OSPlatform.OSX); } }
        /// <summary>
        /// If the current platform is Linux.
        /// </summary>
        public static bool IsLinux { get { return RuntimeInformation.IsOSPlatform(OSPlatform.Linux); } }
        /// <summary>
        /// How path to pipe name in current platform will be formatted (prefix).
        /// </summary>
        public static string PipePathPrefix
        {
            // Outside Windows the endpoint is a file under /tmp; on Windows it lives in the local
            // pipe namespace.
            get { return IsWindows ? @"\\.\pipe\" : "/tmp/"; }
        }

        /// <summary>
        /// How path to pipe name in current platform will be formatted (suffix).
        /// </summary>
        public static string PipePathSuffix
        {
            get { return IsWindows ? string.Empty : ".sock"; }
        }

        /// <summary>
        /// Convert a Windows Pipe path to current platform format.
        /// </summary>
        /// <param name="pipeName">Windows pipe name.</param>
        /// <returns>The formated pipe name.</returns>
        public static string GetPipeFullPath(string pipeName)
        {
            // For "abc" this yields "\\.\pipe\abc" on Windows and "/tmp/abc.sock" elsewhere.
            return $"{PipePathPrefix}{pipeName}{PipePathSuffix}";
        }

        /// <summary>
        /// The path to the pipe server.
        /// </summary>
        /// <param name="pipeName">Localservices pipe name.</param>
        /// <returns>The path to the server.</returns>
        public static string GetServerPipePath(string pipeName)
        {
            // Windows gets the bare name, while other platforms get the full /tmp path.
            return IsWindows ? pipeName : GetPipeFullPath(pipeName);
        }

        /// <summary>
        /// Checks if a pipe is already opened for writing.
        /// </summary>
        /// <param name="pipeName">Localservices pipe name.</param>
        /// <returns>true if pipe provided in parameter is opened for writing.</returns>
        public static bool PipeIsAlreadyOpened(string pipeName)
        {
            string path = GetPipeFullPath(pipeName);
            // A missing path means not in use on every platform.
            if (!File.Exists(path))
            {
                return false;
            }

            // On Windows the existence of the pipe path alone counts as opened, with no write
            // probe.
            if (IsWindows)
            {
                return true;
            }

            try
            {
                // Opening with FileMode.Create and write access is the probe: an IOException means
                // another party holds the file, while success closes the stream at once and
                // reports false. Other exception types are not caught here and propagate.
                FileStream stream = File.Open(path, FileMode.Create, FileAccess.Write);
                stream.Dispose();
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defaults to "production". CachedRemoteServicesConfigurationFile reads it on every
        /// access, so setting it changes that path without re-initialization.
        /// </summary>
        public static string CurrentEnvironment { get; set; } = "production";
    }
}
