/*
 * Find-and-replace dialog that collects the search text, the replacement text and the whole-word
 * and case options, then hands them to the _frmFolio form the caller stored in Tag. Each button
 * reads the text boxes at click time and calls one _frmFolio method: FindTextFunc, ReplaceText or
 * ReplaceAllText. The dialog never edits note text itself. The public properties keep the last
 * values used, so the caller can read them back after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	public class _frmReplaceDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblFind;
		private System.Windows.Forms.TextBox _txtFindString;
		private System.Windows.Forms.Button _btnFindNext;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.CheckBox _cbxMatchWholeWord;
		private System.Windows.Forms.CheckBox _cbxMatchCase;
		private bool boolmatchCase;
		private bool boolwholeWord;
		private string strtext;
		private string strrepText;
		private System.Windows.Forms.Button _btnReplace;
		private System.Windows.Forms.Button _btnReplaceAll;
		private System.Windows.Forms.TextBox _txtReplace;
		private System.Windows.Forms.Label label1;
		public bool boolMatchCase
		{
			get { return boolmatchCase; } 
			set { boolmatchCase = value; }
		}
		public bool boolWholeWord
		{
			get { return boolwholeWord; }
			set { boolwholeWord = value; }
		}
		public string strText
		{
			get { return strtext; }
			set { strtext = value; }
		}
		public string strRepText
		{
			get { return strrepText; }
			set { strrepText = value; }
		}

		private System.ComponentModel.Container components = null;

		public _frmReplaceDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Prefills the fields so a reopened dialog can show the previous search; a false flag
		/// leaves its check box at the designer default of unchecked.
		/// </summary>
		public _frmReplaceDlg(string strText, string strRepText, bool boolCase, bool boolWord)
		{
			InitializeComponent();
			_txtFindString.Text = strText;
			_txtReplace.Text = strRepText;
			if(boolCase)
				_cbxMatchCase.Checked = true;
			if(boolWord)
				_cbxMatchWholeWord.Checked = true;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmReplaceDlg));
			this._lblFind = new System.Windows.Forms.Label();
			this._txtFindString = new System.Windows.Forms.TextBox();
			this._btnFindNext = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this._cbxMatchWholeWord = new System.Windows.Forms.CheckBox();
			this._cbxMatchCase = new System.Windows.Forms.CheckBox();
			this._btnReplace = new System.Windows.Forms.Button();
			this._btnReplaceAll = new System.Windows.Forms.Button();
			this._txtReplace = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblFind
			// 
			this._lblFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lblFind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblFind.Location = new System.Drawing.Point(8, 8);
			this._lblFind.Name = "_lblFind";
			this._lblFind.Size = new System.Drawing.Size(64, 16);
			this._lblFind.TabIndex = 0;
			this._lblFind.Text = "Find What:";
			// 
			// _txtFindString
			// 
			this._txtFindString.Font = new System.Drawing.Font("TI Uni", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._txtFindString.Location = new System.Drawing.Point(96, 8);
			this._txtFindString.Name = "_txtFindString";
			this._txtFindString.Size = new System.Drawing.Size(176, 20);
			this._txtFindString.TabIndex = 1;
			this._txtFindString.Text = "";
			// 
			// _btnFindNext
			// 
			this._btnFindNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnFindNext.Location = new System.Drawing.Point(280, 8);
			this._btnFindNext.Name = "_btnFindNext";
			this._btnFindNext.Size = new System.Drawing.Size(80, 24);
			this._btnFindNext.TabIndex = 5;
			this._btnFindNext.Text = "&Find Next";
			this._btnFindNext.Click += new System.EventHandler(this._btnFindNext_Click);
			this._btnFindNext.ChangeUICues += new System.Windows.Forms.UICuesEventHandler(this._btnFindNext_ChangeUICues);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(280, 104);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 24);
			this.button2.TabIndex = 8;
			this.button2.Text = "Close";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// _cbxMatchWholeWord
			// 
			this._cbxMatchWholeWord.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cbxMatchWholeWord.Location = new System.Drawing.Point(96, 64);
			this._cbxMatchWholeWord.Name = "_cbxMatchWholeWord";
			this._cbxMatchWholeWord.Size = new System.Drawing.Size(152, 16);
			this._cbxMatchWholeWord.TabIndex = 3;
			this._cbxMatchWholeWord.Text = "Match &whole word only";
			// 
			// _cbxMatchCase
			// 
			this._cbxMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cbxMatchCase.Location = new System.Drawing.Point(96, 88);
			this._cbxMatchCase.Name = "_cbxMatchCase";
			this._cbxMatchCase.Size = new System.Drawing.Size(120, 16);
			this._cbxMatchCase.TabIndex = 4;
			this._cbxMatchCase.Text = "Match &case";
			// 
			// _btnReplace
			// 
			this._btnReplace.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnReplace.Location = new System.Drawing.Point(280, 40);
			this._btnReplace.Name = "_btnReplace";
			this._btnReplace.Size = new System.Drawing.Size(80, 24);
			this._btnReplace.TabIndex = 6;
			this._btnReplace.Text = "&Replace";
			this._btnReplace.Click += new System.EventHandler(this._btnReplace_Click);
			this._btnReplace.ChangeUICues += new System.Windows.Forms.UICuesEventHandler(this._btnReplace_ChangeUICues);
			// 
			// _btnReplaceAll
			// 
			this._btnReplaceAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnReplaceAll.Location = new System.Drawing.Point(280, 72);
			this._btnReplaceAll.Name = "_btnReplaceAll";
			this._btnReplaceAll.Size = new System.Drawing.Size(80, 24);
			this._btnReplaceAll.TabIndex = 7;
			this._btnReplaceAll.Text = "Replace &All";
			this._btnReplaceAll.Click += new System.EventHandler(this._btnReplaceAll_Click);
			this._btnReplaceAll.ChangeUICues += new System.Windows.Forms.UICuesEventHandler(this._btnReplace_ChangeUICues);
			// 
			// _txtReplace
			// 
			this._txtReplace.Font = new System.Drawing.Font("TI Uni", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._txtReplace.Location = new System.Drawing.Point(96, 32);
			this._txtReplace.Name = "_txtReplace";
			this._txtReplace.Size = new System.Drawing.Size(176, 20);
			this._txtReplace.TabIndex = 2;
			this._txtReplace.Text = "";
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Replace with:";
			// 
			// _frmReplaceDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(370, 135);
			this.Controls.Add(this._txtReplace);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._btnReplaceAll);
			this.Controls.Add(this._btnReplace);
			this.Controls.Add(this._cbxMatchCase);
			this.Controls.Add(this._cbxMatchWholeWord);
			this.Controls.Add(this.button2);
			this.Controls.Add(this._btnFindNext);
			this.Controls.Add(this._txtFindString);
			this.Controls.Add(this._lblFind);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmReplaceDlg";
			this.Text = "Find";
			this.Load += new System.EventHandler(this.FindReplaceDlg_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void button2_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close means a caller using ShowDialog gets Cancel back.
			this.DialogResult = DialogResult.Cancel;		
			this.Close();
		}

		private void _btnFindNext_Click(object sender, System.EventArgs e)
		{			
			// Copies the current check box states and find text into the properties, which are
			// then passed on to FindTextFunc.
			boolMatchCase = this._cbxMatchCase.Checked;
			boolWholeWord = _cbxMatchWholeWord.Checked;
			strText = _txtFindString.Text;			
			if(strText == null || strText == "") return;
			
			Form thisForm;
			// Tag must hold a _frmFolio or be null. A null Tag makes the click do nothing; any
			// other form type makes the cast below throw InvalidCastException.
			thisForm = (Form)(this.Tag);
			if(thisForm != null )
			{
				_frmFolio theFolio;
				theFolio = (_frmFolio)thisForm;
				theFolio.FindTextFunc(strText, boolWholeWord, boolMatchCase);
			}
		}

		private void FindReplaceDlg_Load(object sender, System.EventArgs e)
		{
			// With Find Next as the accept button, pressing Enter in either text box runs a
			// search.
			this.AcceptButton = _btnFindNext;
		}

		/// <summary>
		/// Replaces through ReplaceText; the whole-word and case flags passed are the check boxes'
		/// states, stored in the boolWholeWord and boolMatchCase properties as Find Next does.
		/// </summary>
		private void _btnReplace_Click(object sender, System.EventArgs e)
		{
			Form thisForm;
			thisForm = (Form)(this.Tag);
			boolMatchCase = this._cbxMatchCase.Checked;
			boolWholeWord = _cbxMatchWholeWord.Checked;
			strRepText = _txtReplace.Text;
			strText = _txtFindString.Text;			
			if(strText == null || strText == "" || strRepText == null) return;
			if(thisForm != null )
			{
				_frmFolio theFolio;
				theFolio = (_frmFolio)thisForm;
				theFolio.ReplaceText(strText, strRepText, boolWholeWord, boolMatchCase);
			}
		}

		/// <summary>
		/// Forwards both strings and the check boxes' flags to ReplaceAllText; an empty find text
		/// or a null Tag makes the click a no-op.
		/// </summary>
		private void _btnReplaceAll_Click(object sender, System.EventArgs e)
		{		
			Form thisForm;
			thisForm = (Form)(this.Tag);
			boolMatchCase = this._cbxMatchCase.Checked;
			boolWholeWord = _cbxMatchWholeWord.Checked;
			strRepText = _txtReplace.Text;
			strText = _txtFindString.Text;			
			if(strText == null || strText == "" || strRepText == null) return;
			if(thisForm != null )
			{
				_frmFolio theFolio;
				theFolio = (_frmFolio)thisForm;
				theFolio.ReplaceAllText(strText, strRepText, boolWholeWord, boolMatchCase);
			}		

		}

		private void _btnFindNext_ChangeUICues(object sender, System.Windows.Forms.UICuesEventArgs e)
		{

		}

		/// <summary>
		/// Empty handler shared by the ChangeUICues events of both Replace and Replace All;
		/// removing it means removing both subscriptions in InitializeComponent.
		/// </summary>
		private void _btnReplace_ChangeUICues(object sender, System.Windows.Forms.UICuesEventArgs e)
		{

		}

	}
}
