/*
 * The library's start: takes a pipe name, a mutex name and an environment name from the command
 * line, calls the platform helpers with them and prints each result on a line of its own.
 */
using System;
using Unity.Licensing.Platform;
using Unity.Licensing.Platform.FileSystem;

namespace Platform.Example
{
    /// <summary>
    /// Command-line example that calls the library.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Prints the results for a pipe name, a mutex name and an environment name.
        /// </summary>
        /// <param name="args">Pipe name, mutex name and environment name.</param>
        /// <returns>0 on success, 2 when the arguments are missing.</returns>
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Example <pipe name> <mutex name> <environment>");
                return 2;
            }

            Console.WriteLine($"Windows: {PlatformHelper.IsWindows}, OSX: {PlatformHelper.IsOSX}, Linux: {PlatformHelper.IsLinux}");
            Console.WriteLine($"Pipe path: {PlatformHelper.GetPipeFullPath(args[0])}");
            Console.WriteLine($"Server pipe path: {PlatformHelper.GetServerPipePath(args[0])}");
            Console.WriteLine($"Pipe in use: {PlatformHelper.PipeIsAlreadyOpened(args[0])}");
            Console.WriteLine($"Common directory: {UnityPaths.UnityCommonDirectory}");
            Console.WriteLine($"User directory: {UnityPaths.UnityUserDirectory}");
            Console.WriteLine($"Services configuration: {UnityPaths.ServicesConfigurationFile}");
            PlatformHelper.CurrentEnvironment = args[2];
            Console.WriteLine($"Cached configuration: {UnityPaths.CachedRemoteServicesConfigurationFile}");
            Console.WriteLine($"Mutex name: {UnityPaths.GetMutexPath(args[1])}");
            return 0;
        }
    }
}
