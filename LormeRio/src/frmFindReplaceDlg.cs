/*
 * Collects a search string and the whole-word and match-case options, then asks the owning folio
 * window to run the search. The owner must put its _frmFolio in Tag. Each Find Next copies the
 * control values into the public properties and calls FindTextFunc on that form, and the dialog
 * stays open so the search can be repeated. Close, or Escape, cancels and shuts the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for frmFindReplaceDlg.
	/// </summary>
	public class frmFindReplaceDlg : System.Windows.Forms.Form
	{

		#region "Utility Member Variables"

		private System.Windows.Forms.Label _lblFind;
		private System.Windows.Forms.TextBox _txtFindString;
		private System.Windows.Forms.Button _btnFindNext;
		private System.Windows.Forms.Button button2;
            private System.Windows.Forms.CheckBox _cbxMatchWholeWord;
            private System.Windows.Forms.CheckBox _cbxMatchCase;

		/// <summary>
		/// These hold the options and text as of the last Find Next, so a caller can read them
		/// after the dialog closes and pass them back through the three-argument constructor.
		/// </summary>
		private bool boolmatchCase;
		public bool boolMatchCase
		{
			get
			{
				return boolmatchCase;
			}
			set
			{
				boolmatchCase = value;
			}
		}
		private bool boolwholeWord;
		public bool boolWholeWord
		{
			get
			{
				return boolwholeWord;
			}
			set
			{
				boolwholeWord = value;
			}
		}
		private string strtext;
		public string strText
		{
			get
			{
				return strtext;
			}
			set
			{
				strtext = value;
			}
		}
		#endregion


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFindReplaceDlg()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Preloads a previous search. A false flag leaves its checkbox at the designer default,
		/// which is unchecked.
		/// </summary>
		public frmFindReplaceDlg(string strText, bool boolCase, bool boolWord) 
		{
			InitializeComponent();
			this._txtFindString.Text = strText;
			if(boolCase)
				this._cbxMatchCase.Checked = true;
			if(boolWord)
				this._cbxMatchWholeWord.Checked = true;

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
                  System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFindReplaceDlg));
                  this._lblFind = new System.Windows.Forms.Label();
                  this._txtFindString = new System.Windows.Forms.TextBox();
                  this._btnFindNext = new System.Windows.Forms.Button();
                  this.button2 = new System.Windows.Forms.Button();
                  this._cbxMatchWholeWord = new System.Windows.Forms.CheckBox();
                  this._cbxMatchCase = new System.Windows.Forms.CheckBox();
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
                  this._txtFindString.Location = new System.Drawing.Point(80, 8);
                  this._txtFindString.Name = "_txtFindString";
                  this._txtFindString.Size = new System.Drawing.Size(200, 20);
                  this._txtFindString.TabIndex = 1;
                  this._txtFindString.Text = "";
                  // 
                  // _btnFindNext
                  // 
                  this._btnFindNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
                  this._btnFindNext.Location = new System.Drawing.Point(288, 9);
                  this._btnFindNext.Name = "_btnFindNext";
                  this._btnFindNext.Size = new System.Drawing.Size(72, 24);
                  this._btnFindNext.TabIndex = 2;
                  this._btnFindNext.Text = "Find Next";
                  this._btnFindNext.Click += new System.EventHandler(this._btnFindNext_Click);
                  this._btnFindNext.ChangeUICues += new System.Windows.Forms.UICuesEventHandler(this._btnFindNext_ChangeUICues);
                  // 
                  // button2
                  // 
                  this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                  this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
                  this.button2.Location = new System.Drawing.Point(288, 40);
                  this.button2.Name = "button2";
                  this.button2.Size = new System.Drawing.Size(72, 24);
                  this.button2.TabIndex = 3;
                  this.button2.Text = "Close";
                  this.button2.Click += new System.EventHandler(this.button2_Click);
                  // 
                  // _cbxMatchWholeWord
                  // 
                  this._cbxMatchWholeWord.Location = new System.Drawing.Point(81, 35);
                  this._cbxMatchWholeWord.Name = "_cbxMatchWholeWord";
                  this._cbxMatchWholeWord.Size = new System.Drawing.Size(120, 16);
                  this._cbxMatchWholeWord.TabIndex = 4;
                  this._cbxMatchWholeWord.Text = "Match &whole word only";
                  // 
                  // _cbxMatchCase
                  // 
                  this._cbxMatchCase.Location = new System.Drawing.Point(82, 60);
                  this._cbxMatchCase.Name = "_cbxMatchCase";
                  this._cbxMatchCase.Size = new System.Drawing.Size(88, 16);
                  this._cbxMatchCase.TabIndex = 5;
                  this._cbxMatchCase.Text = "Match &case";
                  // 
                  // frmFindReplaceDlg
                  // 
                  this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                  this.CancelButton = this.button2;
                  this.ClientSize = new System.Drawing.Size(368, 84);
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
                  this.Name = "frmFindReplaceDlg";
                  this.Text = "Find";
                  this.Load += new System.EventHandler(this.FindReplaceDlg_Load);
                  this.ResumeLayout(false);

            }
		#endregion

		/// <summary>
		/// Escape also reaches this, since button2 is the form's CancelButton.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void _btnFindNext_Click(object sender, System.EventArgs e)
		{
                  // The properties are updated before the empty check, so even an empty attempt
                  // records the checkbox states.
                  this.boolMatchCase = this._cbxMatchCase.Checked;
                  this.boolWholeWord = this._cbxMatchWholeWord.Checked;

                  this.strText = this._txtFindString.Text;
                  // An empty string is never searched for; the dialog stays open and nothing else
                  // happens.
                  if (this.strText == "")
                        return;


                  // Tag must be null or a _frmFolio; any other object makes one of the casts throw
                  // InvalidCastException. With a null Tag the click only stores the options.
                  Form tagForm = (Form)this.Tag;
                  if(tagForm != null)
                  {
                        _frmFolio activeForm = (_frmFolio)tagForm;
                        // Whole word comes before match case here, the reverse of the
                        // constructor's order.
                        activeForm.FindTextFunc(this.strText, this.boolWholeWord,
                              this.boolMatchCase);
                  }
		}

		private void FindReplaceDlg_Load(object sender, System.EventArgs e)
		{
			//below is necessary because _btnFindNext button normally assume 
			//default AcceptButton status of the form.
			//but actual we need this button to process the enter key, for example
			//when user presses enter in find what box.
			//this button will click on enter and not affect the validity of the form
			//in terms of Cancel button and Enter button functionality.
			this.AcceptButton = this._btnFindNext;
		}

		private void _btnFindNext_ChangeUICues(object sender, System.Windows.Forms.UICuesEventArgs e)
		{

		}

	}
}
