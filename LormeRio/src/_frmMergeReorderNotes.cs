/*
 * Shows every tab page of a NoteFolioTabCtrl as a numbered one-line preview and merges the ticked
 * notes into one. The constructor builds the previews from each tab's Tag and keeps the tab
 * control for the merge. Load clamps and preselects the current tab. Merge, or a double-click,
 * joins the plain text of the selected tabs, stores it in the lowest selected tab and removes the
 * rest. It then leaves that tab's index in IdxLastIndex for the caller.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	public class _frmMergeReorderNotes : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox _lstBoxSelect;
		private System.Windows.Forms.Button _btnGo;
		private System.Windows.Forms.Button _btnCancel;
		private int intSelectedIndex=0;
		private NoteFolioTabCtrl folioctrlResult;
		private System.Windows.Forms.RichTextBox _txtBuildText;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.RichTextBox _txtTempText;
		private System.Windows.Forms.Label label1;
		private int intselectedNote=0;
		private bool boolgo=false;
		public bool boolGo
		{
			get { return boolgo; }
			set { boolgo = value; }
		}

		private int idxLastIndex=0;
		public int IdxLastIndex
		{
			get { return idxLastIndex; }
			set { idxLastIndex = value; }
		}
		public int intSelectedNote
		{
			get { return intselectedNote; }
			set { intselectedNote = value; }
		}
		public NoteFolioTabCtrl folioCtrlResult
		{
			get { return folioctrlResult; }
			set { folioctrlResult = value; }
		}

		public _frmMergeReorderNotes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public _frmMergeReorderNotes(NoteFolioTabCtrl thisTab)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Previews are cut to 20 characters. For example, a 25-character note on the third tab
			// shows as "3 - " plus its first 20 characters plus "...", while a note of 20
			// characters or fewer is shown whole.
			const int STRING_MAX = 20;
			intSelectedIndex = thisTab.SelectedIndex;
			string strPreview = "";
			for (int i = 0; i < thisTab.TabCount; i++)
			{
				//
				// add the rtf conversion to make it prettier
				//
				_txtTempText = new RichTextBox();
				// The Tag is converted to RTF and loaded into a scratch RichTextBox only to read
				// back its plain text. Newlines are then turned into spaces so each item fits on
				// one line.
				_txtTempText.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(thisTab.TabPages[i].Tag.ToString());
				string strTemp = _txtTempText.Text;  //display the convereted utf8 code to plain text for my eyes
				_txtTempText.Dispose();
				strTemp = strTemp.Replace("\n", " ");
				if (STRING_MAX<strTemp.Length)
					strPreview = "...";
				else
					strPreview = "";
				int a = i+1;
				string str = a.ToString() +  " - " +strTemp.Substring(0,Math.Min(strTemp.Length,STRING_MAX))+strPreview;
				_lstBoxSelect.Items.Add(str);
			}
			folioCtrlResult = new NoteFolioTabCtrl();
			folioCtrlResult = thisTab;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmMergeReorderNotes));
			this._lstBoxSelect = new System.Windows.Forms.ListBox();
			this._btnGo = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lstBoxSelect
			// 
			this._lstBoxSelect.Location = new System.Drawing.Point(16, 32);
			this._lstBoxSelect.Name = "_lstBoxSelect";
			this._lstBoxSelect.ScrollAlwaysVisible = true;
			this._lstBoxSelect.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this._lstBoxSelect.Size = new System.Drawing.Size(224, 134);
			this._lstBoxSelect.TabIndex = 0;
			this._lstBoxSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this._lstBoxSelect_KeyDown);
			this._lstBoxSelect.DoubleClick += new System.EventHandler(this._lstBoxSelect_DoubleClick);
			this._lstBoxSelect.Enter += new System.EventHandler(this._lstBoxSelect_Enter);
			this._lstBoxSelect.SelectedIndexChanged += new System.EventHandler(this._lstBoxSelect_SelectedIndexChanged);
			// 
			// _btnGo
			// 
			this._btnGo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnGo.Location = new System.Drawing.Point(16, 176);
			this._btnGo.Name = "_btnGo";
			this._btnGo.Size = new System.Drawing.Size(88, 24);
			this._btnGo.TabIndex = 1;
			this._btnGo.Text = "Merge";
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Select notes to merge:";
			// 
			// _frmMergeReorderNotes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(254, 205);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnGo);
			this.Controls.Add(this._lstBoxSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmMergeReorderNotes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Merge Notes";
			this.Closing += new System.ComponentModel.CancelEventHandler(this._frmSelectNotes_Closing);
			this.Load += new System.EventHandler(this._frmSelectNotes_Load);
			this.Enter += new System.EventHandler(this._frmSelectNotes_Enter);
			this.ResumeLayout(false);

		}
		#endregion

		private void _lstBoxSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void _lstBoxSelect_DoubleClick(object sender, System.EventArgs e)
		{
			_btnGo_Click(sender,e);
		}

		private void _frmSelectNotes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void _lstBoxSelect_Enter(object sender, System.EventArgs e)
		{

		}

		private void _frmSelectNotes_Load(object sender, System.EventArgs e)
		{
			// The tab control's SelectedIndex is -1 when no tab is selected, so it is clamped into
			// the list's range, -1 for an empty list, before being used to preselect an item.
			if (intSelectedIndex<0)
				intSelectedIndex = 0;
			if (intSelectedIndex>_lstBoxSelect.Items.Count-1)
				intSelectedIndex = _lstBoxSelect.Items.Count-1;

			_lstBoxSelect.SelectedIndex = intSelectedIndex;
			_lstBoxSelect.Focus();
			this.AcceptButton = _btnGo;
		}

		


		private void _btnGo_Click(object sender, System.EventArgs e)
		{
			IEnumerator thisEnum = _lstBoxSelect.SelectedIndices.GetEnumerator();

			// With zero or one item selected, nothing is merged and the dialog stays open.
			if (_lstBoxSelect.SelectedIndices.Count<=1){
				//just go back and take only one selected
				return;
			}
			else{
			string strFinal="";
			_txtTempText = new RichTextBox();
			_txtBuildText = new RichTextBox();
			// Selected indices are enumerated in ascending order, so the texts are appended lowest
			// tab first, with no separator between notes.
			while (thisEnum.MoveNext())
			{
				_txtBuildText.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(folioCtrlResult.TabPages[(int)thisEnum.Current].Tag.ToString());
				_txtTempText.Text += _txtBuildText.Text;
			}
			strFinal = NoteFolioUtils.ConvertUnicodeToRTF(_txtTempText.Text);

			thisEnum.Reset();
			thisEnum.MoveNext();
			folioCtrlResult.TabPages[(int)thisEnum.Current].Tag = strFinal;
			int intToMove = (int)thisEnum.Current;
			// arrAddr holds the selected indices in ascending order; its first entry is the tab
			// that keeps the merged note.
			int [] arrAddr = new int[_lstBoxSelect.SelectedIndices.Count];
			for(int x=0;x<arrAddr.Length;x++)
			{
				arrAddr[x] = (int)thisEnum.Current;
				thisEnum.MoveNext();
			}


			int foo = 0;
			// Each removal shifts later pages down by one, so foo subtracts the number of pages
			// already removed. For example, with 1, 3 and 4 selected, page 3 is removed, then page
			// 4-1=3, leaving the merged note on page 1.
			for(int x=1; x<arrAddr.Length; x++)
			{
				
				folioCtrlResult.TabPages.RemoveAt(arrAddr[x] - foo);
				foo ++;
			}
			// intToMove still points to the same page, because every removed page had a higher
			// index.
			folioCtrlResult.TabPages[intToMove].Tag = strFinal;
			this.DialogResult = DialogResult.OK;
			IdxLastIndex = intToMove;
			this.Close();
			}
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			boolGo = false;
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
