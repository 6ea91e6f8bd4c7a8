/*
 * Asks whether to save all notes as one file or each as a separate file. Load checks the
 * single-file option, so one choice is always selected. OK and Cancel set DialogResult and close
 * the form, after which the caller reads boolMultiFile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for frmMultiNote.
	/// </summary>
	public class _frmMultiNote : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton _rbOneFile;
		private System.Windows.Forms.RadioButton _rbSeparateFiles;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.RadioButton _rbSingleFile;
		private System.Windows.Forms.RadioButton _rbMultiFile;
		private System.Windows.Forms.Button button2;
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmMultiNote));
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._rbSingleFile = new System.Windows.Forms.RadioButton();
			this._rbMultiFile = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// _btnOk
			// 
			this._btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnOk.Location = new System.Drawing.Point(32, 96);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(72, 24);
			this._btnOk.TabIndex = 0;
			this._btnOk.Text = "&Ok";
			this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnCancel.Location = new System.Drawing.Point(112, 96);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(72, 24);
			this._btnCancel.TabIndex = 1;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _rbSingleFile
			// 
			this._rbSingleFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbSingleFile.Location = new System.Drawing.Point(32, 24);
			this._rbSingleFile.Name = "_rbSingleFile";
			this._rbSingleFile.Size = new System.Drawing.Size(152, 24);
			this._rbSingleFile.TabIndex = 2;
			this._rbSingleFile.Text = "All Notes as one file";
			// 
			// _rbMultiFile
			// 
			this._rbMultiFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbMultiFile.Location = new System.Drawing.Point(32, 56);
			this._rbMultiFile.Name = "_rbMultiFile";
			this._rbMultiFile.Size = new System.Drawing.Size(176, 24);
			this._rbMultiFile.TabIndex = 3;
			this._rbMultiFile.Text = "Each note as a separate file";
			// 
			// _frmMultiNote
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(224, 134);
			this.Controls.Add(this._rbMultiFile);
			this.Controls.Add(this._rbSingleFile);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "_frmMultiNote";
			this.Text = "Save File";
			this.Load += new System.EventHandler(this._frmMultiNote_Load);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public _frmMultiNote()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// True only when "Each note as a separate file" is checked. Both radio buttons sit
		/// directly on this form, so they exclude each other, and the value is false by default.
		/// </summary>
		public bool boolMultiFile
		{
			get { return _rbMultiFile.Checked; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void _frmMultiNote_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void _frmMultiNote_Load(object sender, System.EventArgs e)
		{
			_rbSingleFile.Checked = true;
		}

		/// <summary>
		/// This is the only path that returns OK; closing with the title bar leaves DialogResult as
		/// Cancel.
		/// </summary>
		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
	}
