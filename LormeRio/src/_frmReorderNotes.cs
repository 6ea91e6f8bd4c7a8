/*
 * A dialog that lists the pages of a TabControl as numbered one-line previews and lets the user
 * swap a note with its neighbour. RefreshListBox builds the list from the tab pages and keeps a
 * reference to that TabControl. The move buttons swap pages in that same control, so the caller's
 * tabs are reordered directly, and then rebuild the list. Done and double-click both close the
 * dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for _frmReorderNotes.
	/// </summary>
	public class _frmReorderNotes : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox _lstBoxSelect;
		private System.Windows.Forms.Button _btnCancel;
		/// <summary>
		/// Taken from the TabControl's selected tab on each refresh and clamped in Load to a valid
		/// list index.
		/// </summary>
		private int intSelectedIndex = 0;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the caller's TabControl itself, not a copy, so the swaps made here are visible in
		/// the caller's tabs.
		/// </summary>
		private System.Windows.Forms.TabControl folioctrlResult;
		private int intselectedNote = 0;
		/// <summary>
		/// Set to false by Done; nothing in this dialog sets it to true.
		/// </summary>
		private bool boolgo = false;
		private System.Windows.Forms.Button _btnMoveDown;
		private System.Windows.Forms.Button _btnMoveUp;
		private System.Windows.Forms.RichTextBox _txtTempText;

		public bool boolGo
		{
			get { return boolgo; }
			set { boolgo = value; }
		}

		public int intSelectedNote
		{
			get { return intselectedNote; }
			set { intselectedNote = value; }
		}

		public System.Windows.Forms.TabControl folioCtrlResult
		{
			get { return folioctrlResult; }
			set { this.folioctrlResult = value; }
		}
		public _frmReorderNotes()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Fills the list at construction, so Load can select the entry for the current tab.
		/// </summary>
		public _frmReorderNotes(System.Windows.Forms.TabControl thisTab)
		{
			InitializeComponent();
			RefreshListBox(thisTab);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmReorderNotes));
			this._lstBoxSelect = new System.Windows.Forms.ListBox();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnMoveDown = new System.Windows.Forms.Button();
			this._btnMoveUp = new System.Windows.Forms.Button();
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
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnCancel.Location = new System.Drawing.Point(80, 176);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(88, 24);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "Done";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnMoveDown
			// 
			this._btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnMoveDown.Location = new System.Drawing.Point(248, 112);
			this._btnMoveDown.Name = "_btnMoveDown";
			this._btnMoveDown.Size = new System.Drawing.Size(88, 24);
			this._btnMoveDown.TabIndex = 3;
			this._btnMoveDown.Text = "MoveDown";
			this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
			// 
			// _btnMoveUp
			// 
			this._btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnMoveUp.Location = new System.Drawing.Point(248, 56);
			this._btnMoveUp.Name = "_btnMoveUp";
			this._btnMoveUp.Size = new System.Drawing.Size(88, 24);
			this._btnMoveUp.TabIndex = 4;
			this._btnMoveUp.Text = "Move Up";
			this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
			// 
			// _frmReorderNotes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(342, 205);
			this.Controls.Add(this._btnMoveUp);
			this.Controls.Add(this._btnMoveDown);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._lstBoxSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmReorderNotes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reorder Notes";
			this.Closing += new System.ComponentModel.CancelEventHandler(this._frmSelectNotes_Closing);
			this.Load += new System.EventHandler(this._frmSelectNotes_Load);
			this.Enter += new System.EventHandler(this._frmSelectNotes_Enter);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each list entry is the 1-based position, " - ", and up to the first 20 characters of the
		/// note's plain text.
		/// </summary>
		private void RefreshListBox(System.Windows.Forms.TabControl thisTab)
		{
			this._lstBoxSelect.Items.Clear();
			int intTruncateLength = 20;
			intSelectedIndex = thisTab.SelectedIndex;
			string strEllipsis = "";
			for (int i=0; i < thisTab.TabCount; i++)
			{
				// A throwaway RichTextBox turns each page's Tag, converted to RTF, into plain
				// text; every Tag must be non-null or ToString throws.
				_txtTempText = new RichTextBox();
				_txtTempText.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(thisTab.TabPages[i].Tag.ToString());
				string strText = _txtTempText.Text;
				_txtTempText.Dispose();
				strText = strText.Replace("\n", " " );
				// Example: a 25-character note shows its first 20 characters followed by "..."; a
				// 12-character note is shown whole with no ellipsis.
				if (intTruncateLength < strText.Length)
					strEllipsis = "...";
				else
					strEllipsis = "";
				int intTempIndex = i + 1;
				string strTempText = strText.Substring(0, Math.Min(strText.Length, intTruncateLength))+ strEllipsis;
				this._lstBoxSelect.Items.Add(intTempIndex.ToString() + " - " + strTempText);
			}
				this.folioCtrlResult = thisTab;
		}

		private void _lstBoxSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void _lstBoxSelect_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click closes with OK, the same as the Go handler.
			this._btnGo_Click(sender, e);		
		}

		private void _frmSelectNotes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void _lstBoxSelect_Enter(object sender, System.EventArgs e)
		{
		}

		private void _frmSelectNotes_Load(object sender, System.EventArgs e)
		{
			// -1 (no tab selected) becomes 0; an index past the end becomes the last item, which
			// is -1 and clears the selection if the list is empty.
			if (this.intSelectedIndex < 0)
				this.intSelectedIndex = 0;
			if (this.intSelectedIndex > this._lstBoxSelect.Items.Count - 1)
				this.intSelectedIndex = this._lstBoxSelect.Items.Count - 1;
			this._lstBoxSelect.SelectedIndex = this.intSelectedIndex;
			this._lstBoxSelect.Focus();
			// Enter triggers Done, not a move.
			this.AcceptButton = this._btnCancel;
		}

		private void _btnGo_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			this.boolGo = false;
			// Done closes with OK even though the button's designer DialogResult is Cancel;
			// Escape, through CancelButton, uses the same handler.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _frmSelectNotes_Enter(object sender, System.EventArgs e)
		{
		}

		private void _lstBoxSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void _btnMoveUp_Click(object sender, System.EventArgs e)
		{
			TabPage _tempTab, _tempTab2;
			int intNewIndex = 0;
			// Wraps around: with three notes and the first selected, intNewIndex is 2, so the
			// first and last pages swap. The pages swap places in the tab strip's order, which
			// keeps each page, its text and its undo record.
			if (this._lstBoxSelect.SelectedIndex == 0)
				intNewIndex = this._lstBoxSelect.Items.Count - 1;
			else
				intNewIndex = this._lstBoxSelect.SelectedIndex - 1;
			_tempTab2 = this.folioctrlResult.TabPages[intNewIndex];
			_tempTab = this.folioctrlResult.TabPages[this._lstBoxSelect.SelectedIndex];
			this.folioctrlResult.Controls.SetChildIndex(_tempTab, intNewIndex);
			this.folioctrlResult.Controls.SetChildIndex(_tempTab2, this._lstBoxSelect.SelectedIndex);
			RefreshListBox(this.folioctrlResult);
			// The selection follows the moved note, so a second click moves it one place further.
			this._lstBoxSelect.SelectedIndex = intNewIndex;
			this._lstBoxSelect.Focus();
		}

		private void _btnMoveDown_Click(object sender, System.EventArgs e)
		{
			TabPage _tempTab, _tempTab2;
			int intNewIndex = 0;
			// Wraps around: with three notes and the last (index 2) selected, intNewIndex is 0, so
			// the last and first pages swap; as in Move Up, the selection then follows the moved
			// note.
			if (this._lstBoxSelect.SelectedIndex == this._lstBoxSelect.Items.Count - 1)
				intNewIndex = 0;
			else
				intNewIndex = this._lstBoxSelect.SelectedIndex + 1;
			_tempTab2 = this.folioctrlResult.TabPages[intNewIndex];
			_tempTab = this.folioctrlResult.TabPages[this._lstBoxSelect.SelectedIndex];
			this.folioctrlResult.Controls.SetChildIndex(_tempTab, intNewIndex);
			this.folioctrlResult.Controls.SetChildIndex(_tempTab2, this._lstBoxSelect.SelectedIndex);
			RefreshListBox(this.folioctrlResult);
			this._lstBoxSelect.SelectedIndex = intNewIndex;
			this._lstBoxSelect.Focus();	
		}

	}
}
