using System.Windows.Forms;

namespace Obdelin.DataExpress
{
    /// <summary>
    /// The splash shown while the main window is built: the program's name and its version
    /// </summary>
    public class DataExpressSplash : Form
    {
        private Label lblName;
        private Label lblVersion;

        public DataExpressSplash()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(12, 30);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(376, 40);
            this.lblName.Text = "Obdelin DataExpress";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(12, 80);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(376, 20);
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DataExpressSplash
            // 
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(400, 130);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DataExpressSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the version text. The caller holds the UI thread next, so the window events that
        /// show and paint the splash are handled here.
        /// </summary>
        /// <param name="version">The version.</param>
        public void SetVersion(string version)
        {
            lblVersion.Text = version;
            Application.DoEvents();
        }
    }
}
