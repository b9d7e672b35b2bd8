using System.Text.Json;
using System;
using System.IO;

namespace fenmeTo
{
    public class AppConfig
    {
        public int Port { get; set; } = 80; // Set default to 80
        public bool IsFirstRun { get; set; } = true; // Bandera pentru prima rulare
        public bool StartWithWindows { get; set; } = true; // Opțiune pentru pornire automată cu Windows
        public string CertificateUrl { get; set; } = ""; // Adresa de la care se descarcă certificatul

        // Metoda Load statică, care returnează o instanță AppConfig
        public static AppConfig Load()
        {
            if (File.Exists(configFilePath))
            {
                var json = File.ReadAllText(configFilePath);
                // A file holding the JSON literal null deserializes to null rather than throwing,
                // so callers get a null config in that case; properties missing from the file keep
                // their initializer defaults.
                return JsonSerializer.Deserialize<AppConfig>(json);
            }
            else
            {
                // No file yet means all defaults: port 80, first run, start with Windows.
                return new AppConfig();
            }
        }

        // Metoda Save
        public void Save()
        {
            var json = JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true });
            // The folder under the roaming profile may not exist on first save, and WriteAllText
            // does not create directories.
            Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
            File.WriteAllText(configFilePath, json);
        }

        // Specifică locația configurării Nginx
        public string nginxPath = @"C:\fenmeTo\nginx";  // Locația Nginx
        private static readonly string configFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "fenmeTo", "fenmeTo.config");
        
        public void ConfigureNginx()
        {
            string templatePath = Path.Combine(nginxPath, @"conf\nginx.conf.template");
            string nginxConfPath = Path.Combine(nginxPath, @"conf\nginx.conf");

            // Verificăm dacă există șablonul pentru Nginx
            if (File.Exists(templatePath))
            {
                // Citim șablonul
                string configContent = File.ReadAllText(templatePath);

                // Înlocuim placeholder-ul <nginx_path> cu calea reală a Nginx
                string nginxUnixPath = nginxPath.Replace("\\", "/");  // Folosim '/' în loc de '\' pentru Nginx
                // Backslashes become forward slashes, so C:\fenmeTo\nginx is written as
                // C:/fenmeTo/nginx in the generated config.
                configContent = configContent.Replace("<nginx_path>", nginxUnixPath);
                // Every occurrence is replaced; with the default Port of 80 the template receives
                // "80".
                configContent = configContent.Replace("<evvarex_port>", Port.ToString());

                // Scriem configurația în fișierul nginx.conf
                File.WriteAllText(nginxConfPath, configContent);
            }
            else
            {
                // The existing nginx.conf is left untouched when the template is missing.
                throw new FileNotFoundException("Fișierul template nginx.conf.template nu a fost găsit.");
            }
        }
    }
}
