/*
 * Borderless status dialog that shows the progress of a certificate update. The caller creates it,
 * moves the bar through SetProgress, and ends with SetSuccess, SetInfo or SetError. Each of those
 * sets the title, message and a system icon, and shows the Close button. SetLoading changes only
 * the text and icon. Only SetProgress hands its work to the UI thread, so the other setters must
 * be called on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace fenmeTo.Forms
{
    public class CertificateStatusForm : Form
    {
        private IContainer components;
        private Label lblMessage;
        private ProgressBar progressBar;
        private Button btnClose;
        private PictureBox picStatus;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel panel2;
        private Label lblTitle;

        public CertificateStatusForm()
        {
            InitializeComponent();

            // The bar runs from 0 to 100, so SetProgress takes a percentage; ProgressBar throws
            // for a value outside that range.
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            progressBar.Value = 0;
            btnClose.Visible = false;
        }

        // Thread-safe progress setter
        public void SetProgress(int value)
        {
            // Invoke blocks the calling thread until the UI thread has set the value.
            if (this.InvokeRequired)
            {
                this.Invoke((Action)(() => progressBar.Value = value));
            }
            else
            {
                progressBar.Value = value;
            }
        }

        public void SetLoading(string message)
        {
            lblTitle.Text = "Actualizare Certificate";
            lblMessage.Text = message;
            picStatus.Image = SystemIcons.Information.ToBitmap();
        }

        public void SetSuccess(string message)
        {
            lblTitle.Text = "Complet";
            lblMessage.Text = message;
            picStatus.Image = SystemIcons.Shield.ToBitmap();
            progressBar.Value = 100;
            btnClose.Visible = true;
        }
        public void SetInfo(string message)
        {
            lblTitle.Text = "Informatii";
            lblMessage.Text = message;
            picStatus.Image = SystemIcons.Information.ToBitmap();
            progressBar.Value = 100;
            btnClose.Visible = true;
        }

        /// <summary>
        /// Unlike success and info, the bar keeps its last value, which shows how far the update
        /// got.
        /// </summary>
        public void SetError(string message)
        {
            lblTitle.Text = "Eroare";
            lblMessage.Text = message;
            picStatus.Image = SystemIcons.Error.ToBitmap();
            btnClose.Visible = true;
        }

        /// <summary>
        /// The form has no border, so this button is its only built-in way to close.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CertificateStatusForm));
            lblMessage = new Label();
            progressBar = new ProgressBar();
            btnClose = new Button();
            picStatus = new PictureBox();
            label1 = new Label();
            pictureBox1 = new PictureBox();
            panel2 = new Panel();
            lblTitle = new Label();
            ((ISupportInitialize)picStatus).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.Location = new Point(70, 66);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(262, 42);
            lblMessage.TabIndex = 2;
            lblMessage.Text = "Checking for updates...";
            // 
            // progressBar
            // 
            progressBar.Location = new Point(25, 111);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(307, 23);
            progressBar.TabIndex = 3;
            // 
            // btnClose
            // 
            btnClose.Location = new Point(242, 148);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(90, 30);
            btnClose.TabIndex = 4;
            btnClose.Text = "Close";
            btnClose.Visible = false;
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // picStatus
            // 
            picStatus.Location = new Point(25, 47);
            picStatus.Name = "picStatus";
            picStatus.Size = new Size(32, 32);
            picStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            picStatus.TabIndex = 0;
            picStatus.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label1.ForeColor = Color.FromArgb(64, 64, 64);
            label1.Location = new Point(32, 8);
            label1.Name = "label1";
            label1.Size = new Size(113, 14);
            label1.TabIndex = 6;
            label1.Text = "Actualizare certificate";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = fenmeTo.Properties.Resources.evvarex_bridge_25;
            pictureBox1.Location = new Point(3, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(25, 25);
            pictureBox1.TabIndex = 7;
            pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BackColor = Color.DarkGray;
            panel2.Location = new Point(0, 30);
            panel2.Name = "panel2";
            panel2.Size = new Size(353, 1);
            panel2.TabIndex = 8;
            // 
            // lblTitle
            // 
            lblTitle.Font = new Font("Segoe UI", 11f, FontStyle.Bold);
            lblTitle.Location = new Point(69, 41);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(244, 25);
            lblTitle.TabIndex = 1;
            lblTitle.Text = "Updating Certificates";
            // 
            // CertificateStatusForm
            // 
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(353, 190);
            this.Controls.Add(panel2);
            this.Controls.Add(label1);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(picStatus);
            this.Controls.Add(lblTitle);
            this.Controls.Add(lblMessage);
            this.Controls.Add(progressBar);
            this.Controls.Add(btnClose);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertificateStatusForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Certificate Update";
            ((ISupportInitialize)picStatus).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
