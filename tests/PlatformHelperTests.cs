/*
 * Tests of PlatformHelper on this machine: which OS it reports, the pipe endpoint path, and each
 * branch of the probe that tells whether that endpoint is in use.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Unity.Licensing.Platform;
using Xunit;

namespace Platform.Tests
{
    public class PlatformHelperTests
    {
        /// <summary>
        /// Passes only on a Linux host, and the pipe-path expectations below rely on that too.
        /// </summary>
        [Fact]
        public void ReportsLinuxAlone()
        {
            Assert.True(PlatformHelper.IsLinux);
            Assert.False(PlatformHelper.IsWindows);
            Assert.False(PlatformHelper.IsOSX);
        }

        [Fact]
        public void PipePathsLieUnderTmp()
        {
            // Client and server paths agree, so "abc" maps to /tmp/abc.sock either way.
            Assert.Equal("/tmp/abc.sock", PlatformHelper.GetPipeFullPath("abc"));
            Assert.Equal("/tmp/abc.sock", PlatformHelper.GetServerPipePath("abc"));
        }

        [Fact]
        public void PipeIsAlreadyOpenedTellsEachCase()
        {
            // A fresh GUID suffix keeps the endpoint from colliding with files left by earlier or
            // parallel runs.
            string name = "platform-test-" + Guid.NewGuid().ToString("N");
            string path = PlatformHelper.GetServerPipePath(name);
            try
            {
                Assert.False(PlatformHelper.PipeIsAlreadyOpened(name));

                File.WriteAllText(path, "stale");
                // A leftover file that nothing holds open must not count as in use.
                Assert.False(PlatformHelper.PipeIsAlreadyOpened(name));

                // Holding the file with FileShare.None makes it count as in use.
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.True(PlatformHelper.PipeIsAlreadyOpened(name));
                }

                // Binding a Unix socket fails if its path already exists, so the file is removed
                // first.
                File.Delete(path);
                using (Socket server = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified))
                {
                    server.Bind(new UnixDomainSocketEndPoint(path));
                    server.Listen(1);
                    Assert.True(PlatformHelper.PipeIsAlreadyOpened(name));
                }
            }
            finally
            {
                // File.Delete ignores a missing path, so cleanup works whichever step failed.
                File.Delete(path);
            }
        }
    }
}
