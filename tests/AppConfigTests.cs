/*
 * Checks that AppConfig saves and loads its port, fills the Nginx template, and that AutoRun
 * writes the executable path, working on the real per-user config file and Run registry key. Its
 * static helpers are also used by the other test classes.
 */
using System;
using System.IO;
using fenmeTo;
using Microsoft.Win32;
using Xunit;

// The tests share the config file, the registry and the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fenmeTo.Tests
{
    public class AppConfigTests
    {
        /// <summary>
        /// Deleting this file is what makes the next Load return defaults in these tests.
        /// </summary>
        internal static readonly string ConfigFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "fenmeTo", "fenmeTo.config");
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        // Mono's registry keeps a copy per open key, so each step opens the key anew.
        internal static void DeleteRunValue()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                // Passing false means no exception when the value is already absent, so cleanup
                // can run both before and after a test.
                key.DeleteValue("fenmeTo", false);
            }
        }

        internal static object RunValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                // Null when the value is absent, which the first-run test relies on.
                return key.GetValue("fenmeTo");
            }
        }

        internal static string NewFolder()
        {
            // A random name gives each test its own empty folder, so earlier runs leave nothing in
            // it.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SavedPortComesBackAndNoFileGivesDefaults()
        {
            new AppConfig { Port = 8081 }.Save();
            Assert.Equal(8081, AppConfig.Load().Port);

            File.Delete(ConfigFile);
            AppConfig defaults = AppConfig.Load();
            Assert.Equal(80, defaults.Port);
            Assert.True(defaults.IsFirstRun);
            Assert.True(defaults.StartWithWindows);
        }

        [Fact]
        public void ConfigureNginxFillsTemplateWithPortAndForwardSlashPath()
        {
            // The path contains a backslash, so the assertion below can show it became a forward
            // slash in the output.
            string nginxPath = NewFolder() + @"\nginx";
            string template = Path.Combine(nginxPath, @"conf\nginx.conf.template");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            File.WriteAllText(template, "listen <evvarex_port>;\nroot <nginx_path>/html;");

            new AppConfig { nginxPath = nginxPath, Port = 8123 }.ConfigureNginx();

            string written = File.ReadAllText(Path.Combine(nginxPath, @"conf\nginx.conf"));
            // With port 8123 and nginxPath C:\tmp\x\nginx the expected text is listen 8123;
            // followed by root C:/tmp/x/nginx/html;.
            Assert.Equal("listen 8123;\nroot " + nginxPath.Replace("\\", "/") + "/html;", written);
            Assert.DoesNotContain("\\", written);
        }

        [Fact]
        public void ConfigureNginxWithoutTemplateThrowsFileNotFound()
        {
            Assert.Throws<FileNotFoundException>(() => new AppConfig { nginxPath = NewFolder() }.ConfigureNginx());
        }

        [Fact]
        public void RegisterWritesExePathUnderRunKey()
        {
            DeleteRunValue();
            AutoRun.Register();
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fenmeTo.exe"), RunValue());
            DeleteRunValue();
        }
    }
}
