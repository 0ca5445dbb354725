/*
 * A dialog that asks for a file name, whether to add a header line, and a delimiter. The OK and
 * Cancel buttons carry DialogResult values, and Enter and Escape map to them. After the dialog
 * closes, the caller reads FileName, AddHeader and TextFormat. Each property reads its control
 * directly, so nothing is stored apart from the controls.
 */
using System.Windows.Forms;

namespace DataExpress
{
    /// <summary>
    /// Asks for the text file's name, whether it starts with a header line, and its delimiter
    /// </summary>
    public class TextSettingsForm : Form
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TextSettingsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property For The File Name
        /// </summary>
        public string FileName
        {
            // Returns the raw text without trimming or validation. It is empty if nothing was
            // typed.
            get { return txtFileName.Text; }
        }

        /// <summary>
        /// Property For The Header Line
        /// </summary>
        public bool AddHeader
        {
            get { return chkHeader.Checked; }
        }

        /// <summary>
        /// Property For The Delimiter
        /// </summary>
        public TextExportFormat TextFormat
        {
            get
            {
                // Tab is tested first, then Semicolon, and Comma is the fallback. The three radio
                // buttons share the form as their container, so only one can be checked. Because
                // rdoComma starts checked, an untouched dialog yields Comma.
                if (rdoTab.Checked) { return TextExportFormat.Tab; }
                if (rdoSemicolon.Checked) { return TextExportFormat.Semicolon; }
                return TextExportFormat.Comma;
            }
        }

        #endregion

        private void InitializeComponent()
        {
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.rdoComma = new System.Windows.Forms.RadioButton();
            this.rdoSemicolon = new System.Windows.Forms.RadioButton();
            this.rdoTab = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            Label lblFileName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            lblFileName.Location = new System.Drawing.Point(12, 15);
            lblFileName.Size = new System.Drawing.Size(70, 20);
            lblFileName.Text = "File Name:";
            this.txtFileName.Location = new System.Drawing.Point(85, 12);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(250, 20);
            this.chkHeader.Location = new System.Drawing.Point(85, 42);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(250, 20);
            this.chkHeader.Text = "Add Header Line";
            this.rdoComma.Checked = true;
            this.rdoComma.Location = new System.Drawing.Point(85, 70);
            this.rdoComma.Name = "rdoComma";
            this.rdoComma.Size = new System.Drawing.Size(80, 20);
            this.rdoComma.Text = "Comma";
            this.rdoSemicolon.Location = new System.Drawing.Point(165, 70);
            this.rdoSemicolon.Name = "rdoSemicolon";
            this.rdoSemicolon.Size = new System.Drawing.Size(90, 20);
            this.rdoSemicolon.Text = "Semicolon";
            this.rdoTab.Location = new System.Drawing.Point(255, 70);
            this.rdoTab.Name = "rdoTab";
            this.rdoTab.Size = new System.Drawing.Size(80, 20);
            this.rdoTab.Text = "Tab";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(179, 105);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(260, 105);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(350, 140);
            this.Controls.AddRange(new Control[] { lblFileName, this.txtFileName, this.chkHeader, this.rdoComma, this.rdoSemicolon, this.rdoTab, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text File Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Variables

        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.CheckBox chkHeader;
        private System.Windows.Forms.RadioButton rdoComma;
        private System.Windows.Forms.RadioButton rdoSemicolon;
        private System.Windows.Forms.RadioButton rdoTab;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        #endregion
    }
}
