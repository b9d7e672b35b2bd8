/*
 * Runs a local HttpListener that answers every request with three fixed bytes, then calls
 * CertificateUpdater three times: once to install the file, once against an identical file, and
 * once after the server is closed.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using fenmeTo;
using fenmeTo.Enums;
using Xunit;

namespace fenmeTo.Tests
{
    public class CertificateUpdaterTests
    {
        [Fact]
        public void InstallsNewCertificateThenNeedsNoUpdateAndFailsWithoutServer()
        {
            byte[] certificate = { 1, 2, 3 };
            string prefix = "http://127.0.0.1:" + StartTests.FreePort() + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            new Thread(() =>
            {
                // Closing the server ends this loop; an HttpListenerException thrown while it
                // stops is swallowed so the background thread ends quietly.
                while (server.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = server.GetContext();
                        context.Response.OutputStream.Write(certificate, 0, certificate.Length);
                        context.Response.Close();
                    }
                    catch (HttpListenerException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();

            string nginxPath = AppConfigTests.NewFolder();
            Directory.CreateDirectory(Path.Combine(nginxPath, "conf"));
            // The file name fenmeTo.crt is taken from the URL path, so that is where the next
            // assertion looks.
            AppConfig config = new AppConfig { nginxPath = nginxPath, CertificateUrl = prefix + "fenmeTo.crt" };
            List<int> progress = new List<int>();

            Assert.Equal(UpdateResult.Updated, CertificateUpdater.Update(config, progress.Add));
            Assert.Equal(certificate, File.ReadAllBytes(Path.Combine(nginxPath, "conf", "fenmeTo.crt")));
            Assert.Equal(100, progress[progress.Count - 1]);
            Assert.Equal(UpdateResult.NoUpdateNeeded, CertificateUpdater.Update(config, progress.Add));

            server.Close();
            // With nothing listening the download throws, and Update returns Failed instead of
            // letting the exception through.
            Assert.Equal(UpdateResult.Failed, CertificateUpdater.Update(config, progress.Add));
        }
    }
}
