/*
 * A dialog that asks for a file name, a state from a fixed list, and a lane-format flag. The
 * constructor fills the state list only after InitializeComponent has created cmbState, then
 * selects the first entry. The caller reads FileName, SelectedState and UseLaneFormat once OK or
 * Cancel sets the DialogResult. Each property reads its control directly.
 */
using System.Windows.Forms;

namespace DataExpress
{
    /// <summary>
    /// Asks for the 3Card file's name, its state and whether each lane gets its own records
    /// </summary>
    public class ThreeCardSettingsForm : Form
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ThreeCardSettingsForm()
        {
            InitializeComponent();
            // There are 52 entries: the 50 states, Washington DC (listed between Delaware and
            // Florida) and Puerto Rico. "Washington" and "Washington DC" are separate items, so
            // consumers must match the full name.
            cmbState.Items.AddRange(new object[] {
            "Alabama", "Alaska", "Arizona", "Arkansas", "California", "Colorado", "Connecticut", "Delaware",
            "Washington DC", "Florida", "Georgia", "Hawaii", "Idaho", "Illinois", "Indiana", "Iowa", "Kansas",
            "Kentucky", "Louisiana", "Maine", "Maryland", "Massachusetts", "Michigan", "Minnesota", "Mississippi",
            "Missouri", "Montana", "Nebraska", "Nevada", "New Hampshire", "New Jersey", "New Mexico", "New York",
            "North Carolina", "North Dakota", "Ohio", "Oklahoma", "Oregon", "Pennsylvania", "Rhode Island",
            "South Carolina", "South Dakota", "Tennessee", "Texas", "Utah", "Vermont", "Virginia", "Washington",
            "West Virginia", "Wisconsin", "Wyoming", "Puerto Rico"});
            // Selecting index 0 (Alabama) guarantees a selection. With DropDownList style no text
            // can be typed, so the item cannot be cleared.
            cmbState.SelectedIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property For The File Name
        /// </summary>
        public string FileName
        {
            get { return txtFileName.Text; }
        }

        /// <summary>
        /// Property For The Selected State's Name
        /// </summary>
        public string SelectedState
        {
            // The cast cannot receive null, because an item is selected from construction on. The
            // result is always one of the names listed in the constructor.
            get { return (string)cmbState.SelectedItem; }
        }

        /// <summary>
        /// Property For Lane Format (one record per lane)
        /// </summary>
        public bool UseLaneFormat
        {
            get { return chkLaneFormat.Checked; }
        }

        #endregion

        private void InitializeComponent()
        {
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.chkLaneFormat = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            Label lblFileName = new System.Windows.Forms.Label();
            Label lblState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            lblFileName.Location = new System.Drawing.Point(12, 15);
            lblFileName.Size = new System.Drawing.Size(70, 20);
            lblFileName.Text = "File Name:";
            this.txtFileName.Location = new System.Drawing.Point(85, 12);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(250, 20);
            lblState.Location = new System.Drawing.Point(12, 45);
            lblState.Size = new System.Drawing.Size(70, 20);
            lblState.Text = "State:";
            this.cmbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbState.Location = new System.Drawing.Point(85, 42);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(250, 21);
            this.chkLaneFormat.Location = new System.Drawing.Point(85, 72);
            this.chkLaneFormat.Name = "chkLaneFormat";
            this.chkLaneFormat.Size = new System.Drawing.Size(250, 20);
            this.chkLaneFormat.Text = "Use Lane Format";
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
            this.Controls.AddRange(new Control[] { lblFileName, this.txtFileName, lblState, this.cmbState, this.chkLaneFormat, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThreeCardSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "3Card Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Variables

        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.ComboBox cmbState;
        private System.Windows.Forms.CheckBox chkLaneFormat;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        #endregion
    }
}
