/*
 * Starts and stops a local nginx server installed under a fixed folder, using the nginx.conf
 * there. Start launches nginx.exe as a child process, keeps it in nginxProcess and calls the
 * constructor's callback when it exits. Stop leaves nginxProcess alone and runs nginx.exe again
 * with a stop signal, so the tracked process ending is what triggers the callback.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace fenmeTo
{
    public class NginxService
    {
        private readonly string basePath = @"C:\fenmeTo\nginx";
        private Process nginxProcess;
        private Action onNginxStopped; // Callback pentru a notifica oprirea

        public NginxService(Action onNginxStoppedCallback)
        {
            onNginxStopped = onNginxStoppedCallback;
        }

        public void Start()
        {
            try
            {
                // A new process is built only when none was started or the last one has exited, so
                // repeated calls while nginx runs do nothing.
                if (nginxProcess == null || nginxProcess.HasExited)
                {
                    // Calea completă pentru Nginx și configurație
                    string nginxExe = Path.Combine(basePath, "nginx.exe");
                    string nginxConf = Path.Combine(basePath, "conf", "nginx.conf");

                    // Configurare proces Nginx
                    ProcessStartInfo startInfo = new ProcessStartInfo
                    {
                        FileName = nginxExe,
                        Arguments = "-c \"" + nginxConf + "\"", // Calea absolută către configurație
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WorkingDirectory = basePath
                    };

                    nginxProcess = new Process { StartInfo = startInfo };
                    // Without this the Exited event is never raised and the callback would not
                    // fire.
                    nginxProcess.EnableRaisingEvents = true;
                    nginxProcess.Exited += (sender, e) =>
                    {
                        // Process can raise Exited on a worker thread, so the callback should not
                        // assume the caller's thread.
                        onNginxStopped?.Invoke(); // Notificare oprire
                    };

                    nginxProcess.Start();
                }
            }
            catch (Exception ex)
            {
                // În cazul în care este o excepție, aruncăm eroarea mai departe cu informații
                throw new Exception(ex.Message + " (" + basePath + ")");
            }
        }

        public void Stop()
        {
            // These are the same paths Start uses, so the stop signal targets the instance started
            // with this configuration.
            string nginxExe = Path.Combine(basePath, "nginx.exe");
            string nginxConf = Path.Combine(basePath, "conf", "nginx.conf");

            // Configurare proces Nginx
            ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = nginxExe,
                    Arguments = "-c \"" + nginxConf + "\" -s stop", // Calea absolută către configurație
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = basePath
                };

            // Start proces Nginx
            Process.Start(startInfo).Dispose();
        }
    }
}
