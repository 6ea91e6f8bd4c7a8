/*
 * Go-to-note dialog that lists every tab of a TabControl as a numbered line showing the start of
 * its note, preselects the current tab and records the choice. After the dialog closes, the caller
 * reads boolGo to learn whether Go was chosen and intSelectedNote for the zero-based list index.
 * That index matches the tab index because items are added in tab order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	public class _frmSelectNotes : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox _lstBoxSelect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _btnGo;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.RichTextBox _txtTempText;
		/// <summary>
		/// Tab index captured at construction; Load clamps it before selecting a list item.
		/// </summary>
		private int intSelectedIndex = 0;
		
		private int intselectedNote = 0;
		public int intSelectedNote
		{
			get{return intselectedNote;}
			set{intselectedNote = value;}
		}

		private bool boolgo = false;
		public bool boolGo 
		{
			get{return boolgo;}
			set{boolgo = value;}
		}

		private System.ComponentModel.Container components = null;

		public _frmSelectNotes()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Each tab's Tag text is turned into RTF by NoteFolioUtils.ConvertUnicodeToRTF and loaded
		/// into a RichTextBox, whose Text then gives plain text; newlines become spaces. A
		/// 25-character note on the third tab lists as "3 - ", then its first 20 characters, then
		/// "...". A 12-character note is shown whole with no suffix.
		/// </summary>
		public _frmSelectNotes(TabControl thisTab)
		{
			InitializeComponent();			
			int chrMax  = 20;
			intSelectedIndex = thisTab.SelectedIndex;
			
			string strEtc = "";
			for(int i = 0; i < thisTab.TabCount; i++)	
			{
				_txtTempText = new RichTextBox();
				_txtTempText.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(thisTab.TabPages[i].Tag.ToString());
				string strTemp = _txtTempText.Text;
				_txtTempText.Dispose();
				strTemp = strTemp.Replace("\n", " ");
				if(chrMax < strTemp.Length) strEtc = "...";
				else strEtc = "";
				int curindex = i + 1;
				string strHeader = strTemp.Substring(0, Math.Min(strTemp.Length,chrMax)) + strEtc;
				
				_lstBoxSelect.Items.Add(curindex.ToString() + " - " + strHeader);	
			}
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmSelectNotes));
			this._lstBoxSelect = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this._btnGo = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lstBoxSelect
			// 
			this._lstBoxSelect.Location = new System.Drawing.Point(16, 32);
			this._lstBoxSelect.Name = "_lstBoxSelect";
			this._lstBoxSelect.ScrollAlwaysVisible = true;
			this._lstBoxSelect.Size = new System.Drawing.Size(224, 134);
			this._lstBoxSelect.TabIndex = 0;
			this._lstBoxSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this._lstBoxSelect_KeyDown);
			this._lstBoxSelect.SelectedIndexChanged += new System.EventHandler(this._lstBoxSelect_SelectedIndexChanged);
			this._lstBoxSelect.DoubleClick += new System.EventHandler(this._lstBoxSelect_DoubleClick);
			this._lstBoxSelect.Enter += new System.EventHandler(this._lstBoxSelect_Enter);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Select Note:";
			// 
			// _btnGo
			// 
			this._btnGo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnGo.Location = new System.Drawing.Point(16, 176);
			this._btnGo.Name = "_btnGo";
			this._btnGo.Size = new System.Drawing.Size(88, 24);
			this._btnGo.TabIndex = 1;
			this._btnGo.Text = "Go";
			this._btnGo.Click += new System.EventHandler(this._btnGo_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnCancel.Location = new System.Drawing.Point(152, 176);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(88, 24);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _frmSelectNotes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(254, 205);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnGo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._lstBoxSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmSelectNotes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Go To Note";
			this.Closing += new System.ComponentModel.CancelEventHandler(this._frmSelectNotes_Closing);
			this.Enter += new System.EventHandler(this._frmSelectNotes_Enter);
			this.Load += new System.EventHandler(this._frmSelectNotes_Load);
			this.ResumeLayout(false);

		}
		#endregion
	
		
		private void _lstBoxSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void _lstBoxSelect_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking an item acts exactly like pressing Go.
			_btnGo_Click(sender, e);
		}

		private void _frmSelectNotes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
		
		}

		private void _lstBoxSelect_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void _frmSelectNotes_Load(object sender, System.EventArgs e)
		{
			// A SelectedIndex of -1, which TabControl reports when no tab is selected, becomes 0;
			// an index past the last item becomes the last item, -1 for an empty list.
			if(intSelectedIndex < 0)	
				intSelectedIndex = 0;
			if(intSelectedIndex > _lstBoxSelect.Items.Count - 1 )
				intSelectedIndex = _lstBoxSelect.Items.Count - 1;

			_lstBoxSelect.SelectedIndex = intSelectedIndex;
			_lstBoxSelect.Focus();
			this.AcceptButton = _btnGo;			
		}

		private void _btnGo_Click(object sender, System.EventArgs e)
		{
			int index = _lstBoxSelect.SelectedIndex;
			// A negative index (no list selection) falls back to the first note, so Go always
			// reports a note number of 0 or more.
			if(index < 0) index = 0;
			this.intSelectedNote = index;
			this.boolGo = true;
			this.Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// Also runs on Escape, because this button is the form's CancelButton.
			this.boolGo = false;
			this.Close();
		}

		private void _frmSelectNotes_Enter(object sender, System.EventArgs e)
		{
		}

		private void _lstBoxSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}
	}
}
