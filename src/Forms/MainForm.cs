/*
 * Shows whether Nginx is running and lets the user start or stop it. When first shown, it rewrites
 * the Nginx configuration, runs the certificate update as a background task inside a modal
 * progress dialog, reports the result there and then starts Nginx whatever that result was.
 * SetRunning keeps the running flag, window icon, status picture and label in step. The flag turns
 * true only after a start call returns without throwing, and false when the callback handed to
 * NginxService runs. Closing the window stops Nginx if the flag says it is running.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using fenmeTo.Enums;

namespace fenmeTo.Forms
{
    /// <summary>
    /// Fereastra principală: pornește Nginx la start și arată dacă rulează.
    /// </summary>
    public class MainForm : Form
    {
        private PictureBox picStatus;
        private Label lblStatus;
        private Button btnStart;
        private Button btnStop;

        private readonly AppConfig config;
        private readonly NginxService nginxService;
        /// <summary>
        /// Read on closing to decide whether Stop is needed; it is written only by SetRunning.
        /// </summary>
        private bool nginxRunning;

        public MainForm(AppConfig config)
        {
            InitializeComponent();
            this.config = config;
            // Callback-ul vine pe un fir din thread pool, deci trecem pe firul UI
            nginxService = new NginxService(() => BeginInvoke((Action)(() => SetRunning(false))));
            SetRunning(false);
        }

        private void SetRunning(bool running)
        {
            nginxRunning = running;
            this.Icon = running ? fenmeTo.Properties.Resources.evvarex_green : fenmeTo.Properties.Resources.evvarex_red;
            picStatus.Image = this.Icon.ToBitmap();
            lblStatus.Text = running ? "Nginx rulează pe portul " + config.Port : "Nginx este oprit";
        }

        private void StartNginx()
        {
            try
            {
                nginxService.Start();
                // Reached only when Start returns; if it throws, the flag and icon keep their
                // previous state and the message is shown.
                SetRunning(true);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        private static void ShowError(string message)
        {
            MessageBox.Show(message, "Eroare", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Configurația se scrie la fiecare pornire, ca un port schimbat să fie folosit
            try
            {
                // Only a missing file is handled here; after the message is shown, the certificate
                // check and the Nginx start still go ahead.
                config.ConfigureNginx();
            }
            catch (FileNotFoundException ex)
            {
                ShowError(ex.Message);
            }

            // Certificatul se actualizează înainte de pornirea Nginx, ca Nginx să pornească cu cel curent
            using (CertificateStatusForm statusForm = new CertificateStatusForm())
            {
                statusForm.SetLoading("Se verifică actualizările certificatelor...");
                statusForm.Shown += async (s, args) =>
                {
                    // The download runs off the UI thread, so statusForm.SetProgress is called
                    // from that worker thread with values such as 0, 50 and 100.
                    UpdateResult result = await Task.Run(() => CertificateUpdater.Update(config, statusForm.SetProgress));
                    if (result == UpdateResult.Updated)
                    {
                        statusForm.SetSuccess("Certificatul a fost actualizat.");
                    }
                    else if (result == UpdateResult.NoUpdateNeeded)
                    {
                        statusForm.SetInfo("Certificatul este deja actualizat.");
                    }
                    else
                    {
                        statusForm.SetError("Certificatul nu a putut fi actualizat.");
                    }
                    // Nginx is started after any result, Failed included, while the dialog is
                    // still open.
                    StartNginx();
                };
                // Blocks until the dialog closes; the Shown handler above does the work once the
                // dialog appears.
                statusForm.ShowDialog(this);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            StartNginx();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                nginxService.Stop();
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        // La închiderea ferestrei oprim și Nginx
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (nginxRunning)
            {
                nginxService.Stop();
            }
        }

        private void InitializeComponent()
        {
            picStatus = new PictureBox();
            lblStatus = new Label();
            btnStart = new Button();
            btnStop = new Button();
            ((System.ComponentModel.ISupportInitialize)picStatus).BeginInit();
            this.SuspendLayout();
            // 
            // picStatus
            // 
            picStatus.Location = new Point(12, 12);
            picStatus.Name = "picStatus";
            picStatus.Size = new Size(32, 32);
            picStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            picStatus.TabIndex = 0;
            picStatus.TabStop = false;
            // 
            // lblStatus
            // 
            lblStatus.Location = new Point(54, 20);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(220, 20);
            lblStatus.TabIndex = 1;
            // 
            // btnStart
            // 
            btnStart.Image = fenmeTo.Properties.Resources.start_icon;
            btnStart.ImageAlign = ContentAlignment.MiddleLeft;
            btnStart.Location = new Point(12, 58);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(125, 30);
            btnStart.TabIndex = 2;
            btnStart.Text = "Pornește";
            btnStart.Click += new EventHandler(btnStart_Click);
            // 
            // btnStop
            // 
            btnStop.Image = fenmeTo.Properties.Resources.stop_icon;
            btnStop.ImageAlign = ContentAlignment.MiddleLeft;
            btnStop.Location = new Point(149, 58);
            btnStop.Name = "btnStop";
            btnStop.Size = new Size(125, 30);
            btnStop.TabIndex = 3;
            btnStop.Text = "Oprește";
            btnStop.Click += new EventHandler(btnStop_Click);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(286, 100);
            this.Controls.Add(picStatus);
            this.Controls.Add(lblStatus);
            this.Controls.Add(btnStart);
            this.Controls.Add(btnStop);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "fenmeTo";
            this.Shown += new EventHandler(MainForm_Shown);
            this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)picStatus).EndInit();
            this.ResumeLayout(false);
        }
    }
}
