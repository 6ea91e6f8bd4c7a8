/*
 * Start-up window that offers, inside one group box, a choice between creating a new document of a
 * chosen type and opening a file from a recent-files list. Its type list has the same six entries,
 * in the same order, as the new-document dialog. Cancel closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for MainSelectionfrm.
	/// </summary>
	public class MainSelectionfrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnFolio;
		private System.Windows.Forms.ComboBox _cmbNoteType;
		private System.Windows.Forms.ListBox _lstRecentFiles;
		private System.Windows.Forms.RadioButton _rbNewNote;
		private System.Windows.Forms.RadioButton _rbOpenDocument;
		private System.Windows.Forms.GroupBox _gbSelection;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls, so neither radio button is checked and no type is selected
		/// when the form opens.
		/// </summary>
		public MainSelectionfrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainSelectionfrm));
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnFolio = new System.Windows.Forms.Button();
			this._cmbNoteType = new System.Windows.Forms.ComboBox();
			this._lstRecentFiles = new System.Windows.Forms.ListBox();
			this._rbNewNote = new System.Windows.Forms.RadioButton();
			this._rbOpenDocument = new System.Windows.Forms.RadioButton();
			this._gbSelection = new System.Windows.Forms.GroupBox();
			this._gbSelection.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnCancel
			// 
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnCancel.Location = new System.Drawing.Point(120, 232);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(96, 24);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnFolio
			// 
			this._btnFolio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnFolio.Location = new System.Drawing.Point(24, 232);
			this._btnFolio.Name = "_btnFolio";
			this._btnFolio.Size = new System.Drawing.Size(88, 24);
			this._btnFolio.TabIndex = 4;
			this._btnFolio.Text = "Create";
			// 
			// _cmbNoteType
			// 
			this._cmbNoteType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbNoteType.Items.AddRange(new object[] {
															  "TI-83 Plus",
															  "TI-89",
															  "TI-92 Plus",
															  "Voyage 200",
															  "Plain Text",
															  "Rich Text"});
			this._cmbNoteType.Location = new System.Drawing.Point(24, 48);
			this._cmbNoteType.Name = "_cmbNoteType";
			this._cmbNoteType.Size = new System.Drawing.Size(192, 21);
			this._cmbNoteType.TabIndex = 3;
			// 
			// _lstRecentFiles
			// 
			this._lstRecentFiles.Location = new System.Drawing.Point(16, 120);
			this._lstRecentFiles.Name = "_lstRecentFiles";
			this._lstRecentFiles.Size = new System.Drawing.Size(208, 108);
			this._lstRecentFiles.TabIndex = 6;
			// 
			// _rbNewNote
			// 
			this._rbNewNote.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._rbNewNote.Location = new System.Drawing.Point(24, 16);
			this._rbNewNote.Name = "_rbNewNote";
			this._rbNewNote.Size = new System.Drawing.Size(168, 24);
			this._rbNewNote.TabIndex = 7;
			this._rbNewNote.Text = "New Document";
			// 
			// _rbOpenDocument
			// 
			this._rbOpenDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._rbOpenDocument.Location = new System.Drawing.Point(24, 88);
			this._rbOpenDocument.Name = "_rbOpenDocument";
			this._rbOpenDocument.Size = new System.Drawing.Size(168, 24);
			this._rbOpenDocument.TabIndex = 8;
			this._rbOpenDocument.Text = "Open Document";
			// 
			// _gbSelection
			// 
			this._gbSelection.Controls.Add(this._lstRecentFiles);
			this._gbSelection.Controls.Add(this._rbOpenDocument);
			this._gbSelection.Controls.Add(this._rbNewNote);
			this._gbSelection.Controls.Add(this._cmbNoteType);
			this._gbSelection.Controls.Add(this._btnFolio);
			this._gbSelection.Controls.Add(this._btnCancel);
			this._gbSelection.Location = new System.Drawing.Point(8, 8);
			this._gbSelection.Name = "_gbSelection";
			this._gbSelection.Size = new System.Drawing.Size(240, 272);
			this._gbSelection.TabIndex = 9;
			this._gbSelection.TabStop = false;
			this._gbSelection.Enter += new System.EventHandler(this._gbSelection_Enter);
			// 
			// MainSelectionfrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 285);
			this.Controls.Add(this._gbSelection);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainSelectionfrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TI NoteFolio Creator";
			this._gbSelection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void _gbSelection_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// If this form is shown modally with no DialogResult set, closing it ends ShowDialog
			// with DialogResult.Cancel.
			Close();	//QUIT!
		}
	}
}
