/*
 * Start-up dialog that lets the user either create a new folio of a chosen calculator or text
 * type, or open a recent file. Load checks New, selects the first type and fills the list from the
 * registry's MRU values, with a browse entry always at index 0. Entering either control flips the
 * radio buttons to match. Ok reports the choice through frmType, plus DDTFileType for a new folio
 * or strFileName for an opened one, where an empty name means the browse entry was picked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace LormeRio
{
	public class _frmDocumentSelectionDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox _gboxOpenNewDoc;
		private System.Windows.Forms.RadioButton _rbxNewNote;
		private System.Windows.Forms.RadioButton _rbxOpenNote;
		private System.Windows.Forms.ComboBox _cmbNoteType;
		private System.Windows.Forms.Label _lblDocumentType;
		private System.Windows.Forms.ListBox _lstBoxRecentDocs;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;

		private DocDataType DDTfileType;
		public DocDataType DDTFileType
		{
			get{ return DDTfileType;}
			set{ DDTfileType = value;}
		}
		private string strfileName;
		public string strFileName
		{
			get{ return strfileName;}
			set{ strfileName = value;}
		}
		private FormType frmtype;
		public FormType frmType
		{
			get{ return frmtype;}
			set{ frmtype = value;}
		}
		/// <summary>
		/// Path under HKEY_CURRENT_USER whose MRU subkey PopulateRecentDocuments reads; only the
		/// string constructor sets it.
		/// </summary>
		private string _strRegistryPath;
		
		#region Windows Form Designer generated code
		private System.ComponentModel.Container components = null;

		//----------------------------------------------------------------------
		//Constructor for the standard form
		//----------------------------------------------------------------------
		public _frmDocumentSelectionDlg()
		{
			InitializeComponent();
		}
		public _frmDocumentSelectionDlg(string strRegistryPath)
		{
			_strRegistryPath = strRegistryPath;
			InitializeComponent();		
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( _frmDocumentSelectionDlg ) );
            this._gboxOpenNewDoc = new System.Windows.Forms.GroupBox();
            this._lstBoxRecentDocs = new System.Windows.Forms.ListBox();
            this._lblDocumentType = new System.Windows.Forms.Label();
            this._cmbNoteType = new System.Windows.Forms.ComboBox();
            this._rbxOpenNote = new System.Windows.Forms.RadioButton();
            this._rbxNewNote = new System.Windows.Forms.RadioButton();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._gboxOpenNewDoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gboxOpenNewDoc
            // 
            this._gboxOpenNewDoc.Controls.Add(this._lstBoxRecentDocs);
            this._gboxOpenNewDoc.Controls.Add(this._lblDocumentType);
            this._gboxOpenNewDoc.Controls.Add(this._cmbNoteType);
            this._gboxOpenNewDoc.Controls.Add(this._rbxOpenNote);
            this._gboxOpenNewDoc.Controls.Add(this._rbxNewNote);
            this._gboxOpenNewDoc.Location = new System.Drawing.Point(8, 8);
            this._gboxOpenNewDoc.Name = "_gboxOpenNewDoc";
            this._gboxOpenNewDoc.Size = new System.Drawing.Size(264, 240);
            this._gboxOpenNewDoc.TabIndex = 0;
            this._gboxOpenNewDoc.TabStop = false;
            // 
            // _lstBoxRecentDocs
            // 
            this._lstBoxRecentDocs.HorizontalScrollbar = true;
            this._lstBoxRecentDocs.Location = new System.Drawing.Point(32, 152);
            this._lstBoxRecentDocs.Name = "_lstBoxRecentDocs";
            this._lstBoxRecentDocs.Size = new System.Drawing.Size(200, 69);
            this._lstBoxRecentDocs.TabIndex = 5;
            this._lstBoxRecentDocs.SelectedIndexChanged += new System.EventHandler(this._lstBoxRecentDocs_SelectedIndexChanged);
            this._lstBoxRecentDocs.MouseDown += new System.Windows.Forms.MouseEventHandler(this._lstBoxRecentDocs_MouseDown);
            this._lstBoxRecentDocs.DoubleClick += new System.EventHandler(this._lstBoxRecentDocs_DoubleClick);
            this._lstBoxRecentDocs.Enter += new System.EventHandler(this._lstBoxRecentDocs_Enter);
            // 
            // _lblDocumentType
            // 
            this._lblDocumentType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._lblDocumentType.Location = new System.Drawing.Point(24, 56);
            this._lblDocumentType.Name = "_lblDocumentType";
            this._lblDocumentType.Size = new System.Drawing.Size(176, 24);
            this._lblDocumentType.TabIndex = 2;
            this._lblDocumentType.Text = "Select the Folio file type:";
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
            this._cmbNoteType.Location = new System.Drawing.Point(32, 88);
            this._cmbNoteType.Name = "_cmbNoteType";
            this._cmbNoteType.Size = new System.Drawing.Size(200, 21);
            this._cmbNoteType.TabIndex = 3;
            this._cmbNoteType.Enter += new System.EventHandler(this._cmbNoteType_Enter);
            // 
            // _rbxOpenNote
            // 
            this._rbxOpenNote.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._rbxOpenNote.Location = new System.Drawing.Point(24, 128);
            this._rbxOpenNote.Name = "_rbxOpenNote";
            this._rbxOpenNote.Size = new System.Drawing.Size(168, 16);
            this._rbxOpenNote.TabIndex = 4;
            this._rbxOpenNote.Text = "Open Folio";
            this._rbxOpenNote.Click += new System.EventHandler(this._rbxOpenNote_Click);
            // 
            // _rbxNewNote
            // 
            this._rbxNewNote.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._rbxNewNote.Location = new System.Drawing.Point(24, 24);
            this._rbxNewNote.Name = "_rbxNewNote";
            this._rbxNewNote.Size = new System.Drawing.Size(168, 16);
            this._rbxNewNote.TabIndex = 1;
            this._rbxNewNote.TabStop = true;
            this._rbxNewNote.Text = "New NoteFolio Folio";
            // 
            // _btnOk
            // 
            this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOk.Location = new System.Drawing.Point(32, 256);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(80, 24);
            this._btnOk.TabIndex = 6;
            this._btnOk.Text = "Ok";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnCancel.Location = new System.Drawing.Point(176, 256);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(80, 24);
            this._btnCancel.TabIndex = 7;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _frmDocumentSelectionDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(280, 285);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._gboxOpenNewDoc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_frmDocumentSelectionDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TI NoteFolio Creator";
            this.Load += new System.EventHandler(this._frmDocumentSelectionDlg_Load);
            this._gboxOpenNewDoc.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// The radio state decides which outputs change: a new folio sets DDTFileType and frmType
		/// but leaves strFileName as it was, while opening sets frmType and strFileName but leaves
		/// DDTFileType unchanged.
		/// </summary>
		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			// Put the DialogResult to OK and close the dialog
			DialogResult = DialogResult.OK;

			//FormType to be determined
			if(_rbxNewNote.Checked)
			{
				DocDataType fileDataType=DocDataType.TIUNKNOWN;//for the lack of default, initial to unknown
				
				//Map the dropdown selection to the file type
				switch(_cmbNoteType.SelectedIndex)
				{
					// Indexes follow the order of the items added to _cmbNoteType, so reordering
					// that list needs the same change here; for example index 3, Voyage 200, gives
					// TIVOYAGE200APPVAR.
					case 0:
						fileDataType = DocDataType.TI83PAPPVAR;
						break;
					case 1:
						fileDataType = DocDataType.TI89APPVAR;
						break;
					case 2:
						fileDataType = DocDataType.TI92PAPPVAR;
						break;
					case 3:
						fileDataType = DocDataType.TIVOYAGE200APPVAR;
						break;
					case 4:
						fileDataType = DocDataType.TITEXTFILE;
						break;
					case 5:
						fileDataType = DocDataType.TIRICHEDITFILE;
						break;
					default:
						fileDataType = DocDataType.TIUNKNOWN;
						break;
				}
				//send the extension between the dialogs
				DDTFileType = fileDataType;
				frmType = FormType.NewForm;
				Close();
			}
			//Open form states
			else
			{
				frmType = FormType.OpenForm;
				// Index 0 is the browse entry that PopulateRecentDocuments adds first, so it
				// yields an empty name instead of its label text.
				if(_lstBoxRecentDocs.SelectedIndex == 0)
					strFileName = "";
				else
					strFileName = _lstBoxRecentDocs.SelectedItem.ToString();
				Close();
			}
		}
		
		private DocDataType FileType(string strExt)
		{
			strExt = strExt.ToLower();
			DocDataType fileDataType=DocDataType.TIUNKNOWN;//for the lack of default, initial to unknown
					
			//Put the type from the filename into the variable
			if (strExt == "8xv")
				fileDataType = DocDataType.TI83PAPPVAR;
			else if(strExt == "89y")
				fileDataType = DocDataType.TI89APPVAR;
			else if(strExt == "9xy")
				fileDataType = DocDataType.TI92PAPPVAR;
			else if(strExt == "v2y")
				fileDataType = DocDataType.TIVOYAGE200APPVAR;
			else if(strExt == "txt")
				fileDataType = DocDataType.TITEXTFILE;
			else if(strExt == "rtf")
				fileDataType = DocDataType.TIRICHEDITFILE;
			else
				fileDataType = DocDataType.TIUNKNOWN;

			return fileDataType;
		}
		private void _frmDocumentSelectionDlg_Load(object sender, System.EventArgs e)
		{
			//Setup the controls- new folio radialed, combobox initialized to 1st choice
			_rbxNewNote.Checked = true;
			_cmbNoteType.SelectedIndex = 0;

			AcceptButton = _btnOk;

			PopulateRecentDocuments();

		}

		/// <summary>
		/// Looks up strKeyName in the LormeRio.GlobalRes resources of the assembly containing
		/// _frmMainWindow, building a new ResourceManager on every call.
		/// </summary>
		private string LoadString(string strKeyName)
		{
			ResourceManager rmTempManager;
			string strRV="";
			rmTempManager = new ResourceManager( "LormeRio.GlobalRes", System.Reflection.Assembly.GetAssembly( typeof( _frmMainWindow)));
			strRV = rmTempManager.GetString(strKeyName);
			return strRV;
		}


		private void PopulateRecentDocuments()
		{
			string strFile=null;
			string strKey;
			int i;
			Microsoft.Win32.RegistryKey rkey;

			//open the section ..\mru
			rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_strRegistryPath+"\\MRU");
			
			//Add the browse entry
			_lstBoxRecentDocs.Items.Add(LoadString("STR_MORE_FILES"));

			//read 6 keys from the registery,
			//starting with 0 to 5
			if(rkey != null)
			{
				// Reads file0 to file5 in order and stops at the first value that is missing or
				// empty; if file2 is absent the list holds the browse entry, file0 and file1, and
				// file3 is never read even if present.
				for(i = 0; i<6;i++)
				{
					//create key name
					strKey = "file"+i;

					//Get the stored value into a string
					//quit if the key does not exist
					strFile = (string)rkey.GetValue(strKey, "");
					if(strFile.Length == 0 )
						break;
					//place the value into the listbox if it existed
					_lstBoxRecentDocs.Items.Add(strFile);

				}
				rkey.Close();
			}

		}

		/// <summary>
		/// Sets no DialogResult itself; a form shown with ShowDialog reports DialogResult.Cancel
		/// when closed this way.
		/// </summary>
		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _lstBoxRecentDocs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_rbxOpenNote.Checked = true;
		}

		private void _rbxOpenNote_Click(object sender, System.EventArgs e)
		{
			_lstBoxRecentDocs.Focus();
		}
		
		
		private void _lstBoxRecentDocs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Double-clicking a recent file acts as Ok; MouseDown has already checked Open Folio, so
		/// the open branch runs.
		/// </summary>
		private void _lstBoxRecentDocs_DoubleClick(object sender, System.EventArgs e)
		{
			_btnOk_Click(sender, e);
		}

		/// <summary>
		/// Entering the list checks Open Folio and preselects the browse entry, so Ok finds a
		/// selection even if the user picks nothing else.
		/// </summary>
		private void _lstBoxRecentDocs_Enter(object sender, System.EventArgs e)
		{
			_rbxOpenNote.Checked = true;
			_lstBoxRecentDocs.SelectedIndex=0;
			_lstBoxRecentDocs.Focus();
		}

		/// <summary>
		/// Entering the combo switches the choice back to New, keeping the radio buttons in step
		/// with the control last used.
		/// </summary>
		private void _cmbNoteType_Enter(object sender, System.EventArgs e)
		{
			_rbxNewNote.Checked = true;
			_cmbNoteType.Focus();
		}



	}

}
