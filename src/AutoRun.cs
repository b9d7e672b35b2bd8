using System;
using System.IO;
using Microsoft.Win32; // Aceasta este pentru accesul la registry

namespace fenmeTo
{
    public static class AutoRun
    {
        private static readonly string appName = "fenmeTo";  // Nume unic pentru aplicație
        private static readonly string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fenmeTo.exe");  // Calea către executabilul aplicației

        // Metoda pentru a înregistra aplicația în registry pentru pornirea cu Windows
        public static void Register()
        {
            // Writes under HKCU, so it affects only the current user and needs no elevation.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
            {
                // OpenSubKey returns null when the key is absent, in which case nothing is
                // registered and no error is raised.
                if (key != null)
                {
                    key.SetValue(appName, exePath); // Adăugăm aplicația în registry pentru autoboot
                }
            }
        }

    }
}
