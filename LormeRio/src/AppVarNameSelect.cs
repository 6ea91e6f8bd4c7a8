/*
 * Appvar-name dialog that also asks whether to send a single file or several. Load checks Single
 * File and makes Ok the accept button. Ok copies the typed name into strFileName and the Multiple
 * Files state into boolTargetFileMulti, then closes with DialogResult.OK. Cancel empties
 * strFileName, leaves boolTargetFileMulti untouched and closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace LormeRio
{
	public class AppVarNameSelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox _txtAppVarName;
		private System.Windows.Forms.Label _lblSTD;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;
		
		private string strfileName;
		public string strFileName
		{
			get{ return strfileName;}
			set{ strfileName = value;}
		}

		private bool booltargetFileMulti;
		/// <summary>
		/// Only meaningful after Ok; after Cancel it keeps whatever it held before, false unless
		/// the caller set it.
		/// </summary>
		public bool boolTargetFileMulti
		{
			get{ return booltargetFileMulti;}
			set{ booltargetFileMulti = value;}
		}

        private System.Windows.Forms.RadioButton _rbSingle;
        private System.Windows.Forms.RadioButton _rbMulti;
		
		#region Windows Form Designer generated code
		private System.ComponentModel.Container components = null;

		//----------------------------------------------------------------------
		//Constructor for the standard form
		//----------------------------------------------------------------------
		public AppVarNameSelect()
		{
			InitializeComponent();
		}
		/// <summary>
		/// InitializeComponent must run before the text box can be prefilled with strAppVarName.
		/// </summary>
		public AppVarNameSelect(string strAppVarName)
		{
			InitializeComponent();
			_txtAppVarName.Text = strAppVarName;	
			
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( AppVarNameSelect ) );
            this._txtAppVarName = new System.Windows.Forms.TextBox();
            this._lblSTD = new System.Windows.Forms.Label();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._rbSingle = new System.Windows.Forms.RadioButton();
            this._rbMulti = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _txtAppVarName
            // 
            this._txtAppVarName.Location = new System.Drawing.Point(8, 32);
            this._txtAppVarName.Name = "_txtAppVarName";
            this._txtAppVarName.Size = new System.Drawing.Size(160, 20);
            this._txtAppVarName.TabIndex = 0;
            this._txtAppVarName.Text = "";
            // 
            // _lblSTD
            // 
            this._lblSTD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._lblSTD.Location = new System.Drawing.Point(8, 8);
            this._lblSTD.Name = "_lblSTD";
            this._lblSTD.Size = new System.Drawing.Size(160, 24);
            this._lblSTD.TabIndex = 1;
            this._lblSTD.Text = "Enter the name of the appvar";
            // 
            // _btnOk
            // 
            this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOk.Location = new System.Drawing.Point(176, 8);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(72, 24);
            this._btnOk.TabIndex = 2;
            this._btnOk.Text = "Ok";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnCancel.Location = new System.Drawing.Point(176, 40);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(72, 24);
            this._btnCancel.TabIndex = 3;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _rbSingle
            // 
            this._rbSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._rbSingle.Location = new System.Drawing.Point(8, 72);
            this._rbSingle.Name = "_rbSingle";
            this._rbSingle.Size = new System.Drawing.Size(104, 16);
            this._rbSingle.TabIndex = 4;
            this._rbSingle.Text = "Single File";
            // 
            // _rbMulti
            // 
            this._rbMulti.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._rbMulti.Location = new System.Drawing.Point(136, 72);
            this._rbMulti.Name = "_rbMulti";
            this._rbMulti.Size = new System.Drawing.Size(104, 16);
            this._rbMulti.TabIndex = 5;
            this._rbMulti.Text = "Multiple Files";
            // 
            // AppVarNameSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(258, 95);
            this.Controls.Add(this._rbMulti);
            this.Controls.Add(this._rbSingle);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._lblSTD);
            this.Controls.Add(this._txtAppVarName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppVarNameSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send to Device";
            this.Load += new System.EventHandler(this.AppVarName_Load);
            this.ResumeLayout(false);
        }
		#endregion

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// Close the dialog when cancel is clicked
			strFileName = "";
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			//Filename is the text in the txtbox- put this into strFilename
			strFileName = _txtAppVarName.Text;
			if(_rbMulti.Checked)
				boolTargetFileMulti = true;
			else
				boolTargetFileMulti = false;
            
			//Return DialogResult of OK and close the dialog
			DialogResult = DialogResult.OK;
			Close();
		}

		private void AppVarName_Load(object sender, System.EventArgs e)
		{
			AcceptButton = _btnOk;
			// Both radios sit directly on the form, so checking Single File here leaves exactly
			// one choice checked when Ok reads _rbMulti.
			_rbSingle.Checked = true;
		}
		
	}
}
