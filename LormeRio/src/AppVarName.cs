/*
 * Modal dialog that asks for an appvar name. The caller can prefill the text box through the
 * string constructor, shows the form, and after it closes reads strFileName, which Ok sets to the
 * typed text and Cancel sets to an empty string, matching DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace LormeRio
{
	public class AppVarName : System.Windows.Forms.Form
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
		
		#region Windows Form Designer generated code
		private System.ComponentModel.Container components = null;

		public AppVarName()
		{
			InitializeComponent();
		}
		/// <summary>
		/// InitializeComponent must run first because it creates the text box that strAppVarName is
		/// written into.
		/// </summary>
		public AppVarName(string strAppVarName)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( AppVarName ) );
            this._txtAppVarName = new System.Windows.Forms.TextBox();
            this._lblSTD = new System.Windows.Forms.Label();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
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
            // AppVarName
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(258, 71);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._lblSTD);
            this.Controls.Add(this._txtAppVarName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppVarName";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TI NoteFolio Creator";
            this.Load += new System.EventHandler(this.AppVarName_Load);
            this.ResumeLayout(false);
        }
		#endregion

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			strFileName = "";
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			strFileName = _txtAppVarName.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Makes Enter in the text box run _btnOk_Click.
		/// </summary>
		private void AppVarName_Load(object sender, System.EventArgs e)
		{
			AcceptButton = _btnOk;
		}
		
	}
}
