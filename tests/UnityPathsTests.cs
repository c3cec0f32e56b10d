/*
 * Tests of UnityPaths on Linux: the data directories and services file follow the XDG folders, the
 * cached configuration file follows the current environment, and path-like names become mutex
 * names. They share one class so that changing the environment never overlaps another test.
 */
using System;
using System.IO;
using Unity.Licensing.Platform;
using Unity.Licensing.Platform.FileSystem;
using Xunit;

namespace Platform.Tests
{
    public class UnityPathsTests
    {
        [Fact]
        public void DirectoriesFollowLinuxFolders()
        {
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // The folders must exist, or the runtime reports them as empty.
            DirectoryInfo newData = Directory.CreateTempSubdirectory();
            DirectoryInfo newConfig = Directory.CreateTempSubdirectory();
            try
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", newData.FullName);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", newConfig.FullName);
                UnityPaths.Initialize();

                Assert.Equal(newData.FullName + "/unity3d/Unity", UnityPaths.UnityCommonDirectory);
                Assert.Equal(newConfig.FullName + "/unity3d/Unity", UnityPaths.UnityUserDirectory);
                Assert.Equal("/usr/share/unity3d/config/services-config.json", UnityPaths.ServicesConfigurationFile);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                UnityPaths.Initialize();
                newData.Delete();
                newConfig.Delete();
            }
        }

        [Fact]
        public void CachedConfigurationFollowsEnvironment()
        {
            string config = Path.Combine(UnityPaths.UnityUserDirectory, "config");
            Assert.Equal(Path.Combine(config, "production.json"), UnityPaths.CachedRemoteServicesConfigurationFile);
            try
            {
                PlatformHelper.CurrentEnvironment = "staging";
                Assert.Equal(Path.Combine(config, "staging.json"), UnityPaths.CachedRemoteServicesConfigurationFile);
            }
            finally
            {
                PlatformHelper.CurrentEnvironment = "production";
            }
        }

        [Fact]
        public void MutexPathTrimsAndDotsSeparators()
        {
            Assert.Equal("a.b", UnityPaths.GetMutexPath("/a/b/"));
        }
    }
}
