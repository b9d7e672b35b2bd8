using System;
using System.IO;
using System.Linq;
using System.Net;
using fenmeTo.Enums;

namespace fenmeTo
{
    /// <summary>
    /// Descarcă certificatul de la CertificateUrl și îl instalează în folderul conf al Nginx,
    /// sub numele cu care se termină adresa.
    /// </summary>
    public static class CertificateUpdater
    {
        public static UpdateResult Update(AppConfig config, Action<int> reportProgress)
        {
            try
            {
                reportProgress(0);
                Uri address = new Uri(config.CertificateUrl);
                byte[] certificate;
                using (WebClient client = new WebClient())
                {
                    certificate = client.DownloadData(address);
                }
                reportProgress(50);

                string certificatePath = Path.Combine(config.nginxPath, "conf", Path.GetFileName(address.LocalPath));
                if (File.Exists(certificatePath) && File.ReadAllBytes(certificatePath).SequenceEqual(certificate))
                {
                    reportProgress(100);
                    return UpdateResult.NoUpdateNeeded;
                }
                File.WriteAllBytes(certificatePath, certificate);
                reportProgress(100);
                return UpdateResult.Updated;
            }
            catch (Exception)
            {
                // Adresă goală, server indisponibil sau eroare HTTP
                return UpdateResult.Failed;
            }
        }
    }
}
