/*
 * Dialog that asks which document type a new note should be. It opens with the first entry
 * selected and Create bound to the Enter key. Create maps the list position to a DocDataType,
 * stores it in the public DDTFileType field and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves DDTFileType as it was, so callers should read the field only
 * after an OK result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace LormeRio
{
    /// <summary>
    /// Summary description for frmSelection.
    /// </summary>
    public class _frmSelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox _cmbNoteType;
        private System.Windows.Forms.Button _btnFolio;
        private System.Windows.Forms.Button _btnCancel;
        public DocDataType DDTFileType;

        /// <summary>
        /// Set in the constructor to the argument plus one, so passing 2 stores 3.
        /// </summary>
        private int _frmCount = 0;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public _frmSelection(int OtherDetails)
        {
            _frmCount = OtherDetails + 1;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmSelection));
            this._cmbNoteType = new System.Windows.Forms.ComboBox();
            this._btnFolio = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // _cmbNoteType
            //
            this._cmbNoteType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbNoteType.Items.AddRange(new object[] {
                                                              "TI-83 Plus Family / TI-84 Plus Family",
                                                              "TI-89 Family",
                                                              "TI-92 Plus",
                                                              "Voyage 200",
                                                              "Plain Text",
                                                              "Rich Text"});
            this._cmbNoteType.Location = new System.Drawing.Point(8, 8);
            this._cmbNoteType.Name = "_cmbNoteType";
            this._cmbNoteType.Size = new System.Drawing.Size(176, 21);
            this._cmbNoteType.TabIndex = 0;
            //
            // _btnFolio
            //
            this._btnFolio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnFolio.Location = new System.Drawing.Point(8, 32);
            this._btnFolio.Name = "_btnFolio";
            this._btnFolio.Size = new System.Drawing.Size(72, 24);
            this._btnFolio.TabIndex = 1;
            this._btnFolio.Text = "Create";
            this._btnFolio.Click += new System.EventHandler(this._btnFolio_Click);
            //
            // _btnCancel
            //
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCancel.Location = new System.Drawing.Point(112, 32);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(72, 24);
            this._btnCancel.TabIndex = 2;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            //
            // _frmSelection
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(194, 66);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnFolio);
            this.Controls.Add(this._cmbNoteType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_frmSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New NoteFolio Document";
            this.Load += new System.EventHandler(this._frmSelection_Load);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Builds a new ResourceManager on each call for the LormeRio.GlobalRes resources in the
        /// assembly that holds _frmMainWindow. GetString returns null for a key it cannot find.
        /// </summary>
        private string LoadString(string strKeyName)
        {
            ResourceManager rmStrings = new ResourceManager("LormeRio.GlobalRes", System.Reflection.Assembly.GetAssembly(typeof(_frmMainWindow)));

            return (rmStrings.GetString(strKeyName));
        }

        private void _frmSelection_Load(object sender, System.EventArgs e)
        {
            // Selecting index 0 here means Create always starts with a valid choice, and the
            // DropDownList style keeps the user from typing any other value.
            this._cmbNoteType.SelectedIndex = 0;
            AcceptButton = this._btnFolio;
        }

        private void _btnFolio_Click(object sender, System.EventArgs e)
        {
            // The OK result is set first, so it stands whichever type the switch picks.
            this.DialogResult = DialogResult.OK;

            DocDataType DDTFiletype = DocDataType.TIUNKNOWN;

            // The case numbers follow the order of the Items added in InitializeComponent. For
            // example, index 3, Voyage 200, gives TIVOYAGE200APPVAR, so reordering the list needs
            // the same change here.
            switch (_cmbNoteType.SelectedIndex)
            {
                case 0:
                    DDTFiletype = DocDataType.TI83PAPPVAR;
                    break;
                case 1:
                    DDTFiletype = DocDataType.TI89APPVAR;
                    break;
                case 2:
                    DDTFiletype = DocDataType.TI92PAPPVAR;
                    break;
                case 3:
                    DDTFiletype = DocDataType.TIVOYAGE200APPVAR;
                    break;
                case 4:
                    DDTFiletype = DocDataType.TITEXTFILE;
                    break;
                case 5:
                    DDTFiletype = DocDataType.TIRICHEDITFILE;
                    break;
                // An index of -1, meaning no selection, lands here and gives TIUNKNOWN.
                default:
                    DDTFiletype = DocDataType.TIUNKNOWN;
                    break;
            }
            // The field is set before Close, so the caller already sees it when ShowDialog
            // returns.
            this.DDTFileType = DDTFiletype;
            this.Close();
        }

        private void _btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void _btnTextFile_Click(object sender, System.EventArgs e)
        {

        }

        private void _btnRtfFile_Click(object sender, System.EventArgs e)
        {

        }
    }
}
