/*
 * Tests the startup path: first-run handling in Program.LoadConfig, and a real Nginx start and
 * stop on a free port. FreePort is also used by the certificate test to pick a port for its
 * listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using fenmeTo;
using Xunit;

namespace fenmeTo.Tests
{
    public class StartTests
    {
        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system choose a free port; the listener is stopped at once, so the
            // port is only likely to stay free until something else takes it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void FirstRunRegistersOnceAndSavesIsFirstRunFalse()
        {
            File.Delete(AppConfigTests.ConfigFile);
            AppConfigTests.DeleteRunValue();

            Assert.False(Program.LoadConfig().IsFirstRun);
            Assert.False(AppConfig.Load().IsFirstRun);
            Assert.NotNull(AppConfigTests.RunValue());

            // Removing the value before a second load shows that a later run does not register
            // again.
            AppConfigTests.DeleteRunValue();
            Program.LoadConfig();
            Assert.Null(AppConfigTests.RunValue());
        }

        [Fact]
        public void NginxServesOnConfiguredPortAndStopFiresCallback()
        {
            string dir = AppConfigTests.NewFolder();
            string setup = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/setup"));
            // A shell script lays out the Nginx files in the new folder; it becomes the working
            // directory because the AppConfig below sets no nginxPath.
            Process.Start("sh", "\"" + setup + "\" \"" + dir + "\"").WaitForExit();
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                AppConfig config = new AppConfig { Port = FreePort() };
                config.ConfigureNginx();
                ManualResetEventSlim stopped = new ManualResetEventSlim();
                NginxService nginx = new NginxService(stopped.Set);

                nginx.Start();
                Assert.True(Answers(config.Port));
                nginx.Stop();

                // Waits up to 10 seconds for the stop callback, then a single probe expects the
                // port to be closed.
                Assert.True(stopped.Wait(10000));
                Assert.False(Answers(config.Port, 1));
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }

        private static bool Answers(int port, int tries = 50)
        {
            for (int i = 0; i < tries; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return true;
                    }
                }
                catch (SocketException)
                {
                    // With the default 50 tries and 200 ms pauses, a port gets about 10 seconds to
                    // start answering.
                    Thread.Sleep(200);
                }
            }
            return false;
        }
    }
}
