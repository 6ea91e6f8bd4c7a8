/*
 * A settings dialog for the default open/save folder, whether sends go to archive (flash) or RAM
 * memory, and whether deleting a note asks for confirmation. The caller passes the two flags to
 * the constructor, Load copies them into the controls and reads the stored folder from
 * PreferClass, and OK copies the controls back into the flags and writes the folder to PreferClass
 * and the owning _frmMainWindow. Callers read boolMEMARCHIVE and boolDELETENOTE after the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TINOTEFOLIOCONVERTERLib;
using TIPREFERENCESLib;
using System.IO; 


namespace LormeRio
{
	/// <summary>
	/// Summary description for _frmOptionsDlg.
	/// </summary>
	public class _frmOptionsDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Backing fields for the two public flags; the constructor seeds them and _btnOk_Click
		/// overwrites them from the controls.
		/// </summary>
		private bool boolmEMARCHIVE;
		private bool booldELETENOTE;
		private System.Windows.Forms.Label _lblApplicationData;
		private System.Windows.Forms.TextBox _txtApplicationData;
		private System.Windows.Forms.Button _btnBrowse;
		private System.Windows.Forms.RadioButton _rbArchive;
		private System.Windows.Forms.RadioButton _rbRAM;
		private System.Windows.Forms.GroupBox _gbOptions;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;

		private System.Windows.Forms.FolderBrowserDialog _fbDlg;
		/// <summary>
		/// Filled from PreferClass during Load and used as the browse dialog's starting folder.
		/// </summary>
		private string _strUserDataPath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox _cboxDelete;
		public System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

		public bool boolMEMARCHIVE
		{
			get {return boolmEMARCHIVE;}
			set {boolmEMARCHIVE = value;}
		}
		public bool boolDELETENOTE
		{
			get {return booldELETENOTE;}
			set {booldELETENOTE = value;}
		}

		/// <summary>
		/// Only the flags are stored here; the radio buttons and check box are set from them in
		/// Load.
		/// </summary>
		public _frmOptionsDlg(bool boolMemArchive, bool boolDeleteNote)
		{
			InitializeComponent();
			boolDELETENOTE = boolDeleteNote;
			boolMEMARCHIVE = boolMemArchive;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmOptionsDlg));
			this._lblApplicationData = new System.Windows.Forms.Label();
			this._txtApplicationData = new System.Windows.Forms.TextBox();
			this._btnBrowse = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this._rbArchive = new System.Windows.Forms.RadioButton();
			this._rbRAM = new System.Windows.Forms.RadioButton();
			this._gbOptions = new System.Windows.Forms.GroupBox();
			this._cboxDelete = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._fbDlg = new System.Windows.Forms.FolderBrowserDialog();
			this._gbOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lblApplicationData
			// 
			this._lblApplicationData.Location = new System.Drawing.Point(8, 24);
			this._lblApplicationData.Name = "_lblApplicationData";
			this._lblApplicationData.Size = new System.Drawing.Size(96, 16);
			this._lblApplicationData.TabIndex = 0;
			this._lblApplicationData.Text = "Open/Save &Folder";
			// 
			// _txtApplicationData
			// 
			this._txtApplicationData.Location = new System.Drawing.Point(112, 24);
			this._txtApplicationData.Name = "_txtApplicationData";
			this._txtApplicationData.Size = new System.Drawing.Size(144, 20);
			this._txtApplicationData.TabIndex = 1;
			this._txtApplicationData.Text = "";
			// 
			// _btnBrowse
			// 
			this._btnBrowse.BackColor = System.Drawing.Color.Transparent;
			this._btnBrowse.ForeColor = System.Drawing.Color.Transparent;
			this._btnBrowse.ImageIndex = 0;
			this._btnBrowse.ImageList = this.imageList1;
			this._btnBrowse.Location = new System.Drawing.Point(264, 16);
			this._btnBrowse.Name = "_btnBrowse";
			this._btnBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._btnBrowse.Size = new System.Drawing.Size(40, 32);
			this._btnBrowse.TabIndex = 2;
			this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// _rbArchive
			// 
			this._rbArchive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbArchive.Location = new System.Drawing.Point(16, 80);
			this._rbArchive.Name = "_rbArchive";
			this._rbArchive.Size = new System.Drawing.Size(152, 24);
			this._rbArchive.TabIndex = 3;
			this._rbArchive.TabStop = true;
			this._rbArchive.Text = "&Archive [Flash] Memory";
			// 
			// _rbRAM
			// 
			this._rbRAM.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbRAM.Location = new System.Drawing.Point(16, 104);
			this._rbRAM.Name = "_rbRAM";
			this._rbRAM.Size = new System.Drawing.Size(152, 24);
			this._rbRAM.TabIndex = 4;
			this._rbRAM.TabStop = true;
			this._rbRAM.Text = "&Regular [RAM] Memory";
			// 
			// _gbOptions
			// 
			this._gbOptions.Controls.Add(this._cboxDelete);
			this._gbOptions.Controls.Add(this.checkBox1);
			this._gbOptions.Controls.Add(this.label1);
			this._gbOptions.Controls.Add(this._txtApplicationData);
			this._gbOptions.Controls.Add(this._btnBrowse);
			this._gbOptions.Controls.Add(this._rbRAM);
			this._gbOptions.Controls.Add(this._rbArchive);
			this._gbOptions.Controls.Add(this._lblApplicationData);
			this._gbOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._gbOptions.Location = new System.Drawing.Point(8, 8);
			this._gbOptions.Name = "_gbOptions";
			this._gbOptions.Size = new System.Drawing.Size(312, 168);
			this._gbOptions.TabIndex = 6;
			this._gbOptions.TabStop = false;
			// 
			// _cboxDelete
			// 
			this._cboxDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cboxDelete.Location = new System.Drawing.Point(16, 128);
			this._cboxDelete.Name = "_cboxDelete";
			this._cboxDelete.Size = new System.Drawing.Size(280, 16);
			this._cboxDelete.TabIndex = 6;
			this._cboxDelete.Text = "Prompt for &confirmation when deleting a note";
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox1.Location = new System.Drawing.Point(16, 144);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(280, 16);
			this.checkBox1.TabIndex = 5;
			this.checkBox1.Text = "&Prompt for Run-time parameters on Send to Class";
			this.checkBox1.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 24);
			this.label1.TabIndex = 6;
			this.label1.Text = "When Sending to a device, always send files to:";
			// 
			// _btnOk
			// 
			this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnOk.Location = new System.Drawing.Point(64, 184);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(88, 24);
			this._btnOk.TabIndex = 8;
			this._btnOk.Text = "Ok";
			this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnCancel.Location = new System.Drawing.Point(168, 184);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(88, 24);
			this._btnCancel.TabIndex = 9;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _frmOptionsDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(326, 212);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOk);
			this.Controls.Add(this._gbOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmOptionsDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TI NoteFolio Options";
			this.Load += new System.EventHandler(this._frmOptionsDlg_Load);
			this._gbOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Starts from the stored preference path, not from whatever is typed in the text box.
			this._fbDlg.SelectedPath = this._strUserDataPath;
			// Only a folder chosen with OK is copied back; Cancel keeps the typed text.
			if (_fbDlg.ShowDialog(this) == DialogResult.OK)
				this._txtApplicationData.Text = _fbDlg.SelectedPath;
		}

		private void _frmOptionsDlg_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = _btnOk;
			if (boolMEMARCHIVE)
				this._rbArchive.Checked = true;
			else
				this._rbRAM.Checked = true;
			if (boolDELETENOTE)
				this._cboxDelete.Checked = true;
			else
				this._cboxDelete.Checked = false; 
			PreferClass pCtrl;
			// If PreferClass fails, an error is raised with PREF_COMM_FAIL and _strUserDataPath
			// keeps its earlier value (null on first load), so the text box ends up empty.
			try
			{
				pCtrl = new PreferClass();
				pCtrl.get_UserdataPath(ref _strUserDataPath);
			}
			catch 
			{
				HandleError anError = new HandleError(NoteFolioInternalError.PREF_COMM_FAIL);
			}
			
			this._txtApplicationData.Text = _strUserDataPath;
		}

		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			// An empty folder keeps the dialog open with a message and changes nothing.
			if (_txtApplicationData.Text == "")
				MessageBox.Show(this, "Please specify a valid folder name", "TI NoteFolio Creator");
			else
			{
				// Both flags are updated before the folder check, so they hold the new choices
				// even if the user then cancels the create-folder prompt.
				if (_rbArchive.Checked)
					boolMEMARCHIVE = true;
				else
					boolMEMARCHIVE = false;
				if (_cboxDelete.Checked)
					boolDELETENOTE = true;
				else
					boolDELETENOTE = false;
				if (!System.IO.Directory.Exists(_txtApplicationData.Text))
				{
					// Yes creates the folder and saves it, No closes without saving the path, and
					// Cancel returns with the dialog still open.
					DialogResult prompt = MessageBox.Show("Folder does not exist.  Would you like to create it?", 
						"TI NoteFolio Creator", MessageBoxButtons.YesNoCancel);
					if (prompt == DialogResult.Yes)
					{
						// A failed create shows a message and returns, leaving the dialog open.
						try { Directory.CreateDirectory(_txtApplicationData.Text); }
						catch {MessageBox.Show(this, "Unable to create folder", "TI NoteFolio Creator"); return;}

						PreferClass pCtrl;
						try
						{ 
							pCtrl = new PreferClass();
							// The cast requires the dialog to be shown with a _frmMainWindow as
							// Owner; here any failure is reported as PREF_COMM_FAIL.
							pCtrl.UserdataPath = _txtApplicationData.Text; 
							((_frmMainWindow)this.Owner).strDirPath = _txtApplicationData.Text;
						}
						catch {HandleError anError = new HandleError(NoteFolioInternalError.PREF_COMM_FAIL);}
						
						this.Close(); 
					}
					else if (prompt == DialogResult.No)
					{
						this.Close();
					}
					else 
					{
						return;
					}
				}
				else 
				{
					// Unlike the create branch, this save has no try, so a PreferClass failure or
					// a different Owner type is not caught here.
					PreferClass pCtrl;
					pCtrl = new PreferClass();
					pCtrl.UserdataPath = _txtApplicationData.Text; 
					((_frmMainWindow)this.Owner).strDirPath = _txtApplicationData.Text;
				
					this.Close(); 
				}
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Looks for a connected calculator; when none is found (null link) it opens the
		/// communication settings window, and any exception raises DETECT_COMM_FAIL.
		/// </summary>
		private void _btnCommunicationOptions_Click(object sender, System.EventArgs e)
		{
			string strEmu = null, strUser = null, strParam = null;
			try
			{
				TIDETECTLib.ILink pLink = null;
				string strModel = "";

				pLink = LormeRio.NoteFolioUtils.DetectCalcForOptions(this, out strModel);
				if (pLink == null)
				{
					TIDETECTLib.ISpy2 pISpy2 = new TIDETECTLib.SpyClass();
					pISpy2.ShowCommSettings(ref strEmu, ref strUser, ref strParam); 
				}
			}
			catch 
			{
				HandleError anError = new HandleError(NoteFolioInternalError.DETECT_COMM_FAIL);
			}
		}
	}
}
