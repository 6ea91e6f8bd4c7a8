/*
 * Hosts one open note document in an MDI child window: a tab strip holds the notes of a multi-note
 * folio, each tab's Tag keeping that note's text, while one shared rich text box edits whichever
 * tab is selected. Opening, inserting, saving, sending and printing all pass content through a
 * converter COM object by way of temporary Unicode text files, splitting or joining notes on a
 * fixed note-break marker line. The tab-change handler writes the editor back into the tab being
 * left before it loads the new one, so SetCurrentText must run before any code reads every Tag.
 * Per-tab undo records, a read-share lock on the saved file and flags on the parent main window
 * are kept in step by the edit, save and close paths.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using TIDETECTLib;
using SentryASC;
using NAVTRANSFERLib;
using NordeRio;
using TINOTEFOLIOCONVERTERLib;
using TIPLAYERUTILITYLib;
using CreatorUtils;
using TI.Utils;
using TIPREFERENCESLib;
using TIDEVICETYPE = NordeRio.TIDEVICETYPE;
using TIMEMORYTYPE = NordeRio.TIMEMORYTYPE;
using ILink = TIDETECTLib.ILink;

namespace LormeRio
{
	public partial class _frmFolio : System.Windows.Forms.Form
	{
		//The struct that holds information for the note folio document.
		public FolioData _FDformData = new FolioData();
		/// <summary>
		/// Form-level undo record. Only its boolTabUndo flag is read, by UndoLastAction; text undo
		/// lives in each tab's own tabUndoData.
		/// </summary>
		public UndoManager UndoData = new UndoManager();
		/// <summary>
		/// Maximum length passed to NoteFolioUtils.CompactPath whenever a file path becomes the
		/// window title.
		/// </summary>
		private int MAX_DISP_LEN = 30;
		/// <summary>
		/// Stream that LockFile keeps open on the opened or saved file. UnLockFile and the Closing
		/// handler close it, and boolLockStatus says whether it is currently open.
		/// </summary>
		FileStream fsLock;
		private bool boolLockStatus;
		private System.Windows.Forms.ContextMenu _cntxtMnu;
		private System.Windows.Forms.MenuItem menuItem1;
		private bool _isGroupFile;
		private bool boolCancelEvent;
		/// <summary>
		/// Text still waiting to be printed. PrintDocument and PrintPreview fill it, and each
		/// PrintPage call cuts off the part it drew, so BeginPrint restores it before every print
		/// run.
		/// </summary>
		string strPrintText = "";
		/// <summary>
		/// Counter used to title newly added tabs; Open68KFile sets it to the number of notes
		/// loaded. ReNumberNotes retitles every tab afterwards, so this value only shapes the
		/// first, temporary title.
		/// </summary>
		private int idxNoteCount = 0;
		string [] tabData = new string[255];
		int [] idxtabDataLocation = new int[255];
		/// <summary>
		/// Index of the tab whose text the editor is showing. The tab-change handler saves the
		/// editor into this tab before loading the new one, so if it drifts from the real
		/// selection, text lands in the wrong note.
		/// </summary>
		private int idxLastIndex = 0;
		/// <summary>
		/// Set by KeyDown when Control and Shift are held with some other key; KeyUp reads it to
		/// move to the next note on Tab and then clears it.
		/// </summary>
		private bool boolShiftKeyPressed;
		/// <summary>
		/// Set when a find wraps to the top, so the next FindTextFunc call starts at the caret
		/// instead of after the current selection.
		/// </summary>
		private bool boolRecursiveSearch;
		/// <summary>
		/// Last note operation, Add or Remove. The tab-change handler reads it and skips saving the
		/// editor into the old tab while it is Remove.
		/// </summary>
		private string currentAction;
		private string _strGroupFilePath;
		/// <summary>
		/// Counts wrap-around prompts during one search. Findfrm, FindNextfrm and ReplaceText reset
		/// it, and each accepted wrap in FindTextFunc adds one.
		/// </summary>
		private int intFindConfirmationDialogCount;
		private System.ComponentModel.Container components = null;

		// Licence key of the spelling engine; supply the real value.
		private const int SPELLCHECKER_LICENSE_KEY = 0;

		/// <summary>
		/// Search start offset shared by FindTextFunc and ReplaceAllText. The setter clamps
		/// negative values, so assigning -5 stores 0.
		/// </summary>
		public int intPos 
		{
			get{return intpos;}
			set{
				intpos = value;
				if(intPos < 0)
					intpos = 0;
			}
		}

		public int IdxLastIndex 
		{
			get{return idxLastIndex;}
			set{idxLastIndex = value;}
		}
       /// <summary>
       /// Find options remembered between searches. FindTextFunc and ReplaceAllText update them,
       /// and the dialogs and FindNextfrm read them.
       /// </summary>
       public bool boolCaseFlag 
		{
			get{return boolcaseFlag;}
			set{boolcaseFlag = value;}
		}

		public bool boolWordFlag 
		{
			get{return boolwordFlag;}
			set{boolwordFlag = value;}
		}

		/// <summary>
		/// Last search text. It stays null until the first search, and FindNextfrm does nothing
		/// while it is null.
		/// </summary>
		public string strText 
		{
			get{return strtext;}
			set{strtext = value;}
		}
		
		/// <summary>
		/// Last replacement text. ReplaceText and ReplaceAllText set it, and Replacefrm passes it
		/// back into the replace dialog.
		/// </summary>
		public string strRepText
		{
			get{return strrepText;}
			set{strrepText = value;}
		}

		/// <summary>
		/// True when this document belongs to a group file. Titles then show strGroupFilePath, and
		/// SaveFile registers the saved file with that group.
		/// </summary>
		public bool IsGroup
		{
			get
			{
				return _isGroupFile;
			}
			set
			{
				_isGroupFile = value;
			}
		}

		public string strGroupFilePath
		{
			get
			{
				return _strGroupFilePath;
			}
			set
			{
				_strGroupFilePath = value;
			}
		}

		/// <summary>
		/// Tab strip whose pages are NoteFolioTabPage objects, one per note, each carrying its note
		/// text in Tag and its own undo record. MergeNotes and ReorderNotes point this field at the
		/// control their dialogs return.
		/// </summary>
		private NoteFolioTabCtrl _tbfolioCtrl;
		/// <summary>
		/// The only visible editor. It shows the selected note and, for single-note documents, the
		/// whole document.
		/// </summary>
		private System.Windows.Forms.RichTextBox _txtNoteDescription;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.RichTextBox _txtTempText;
		private SaveFileDialog _sfd;
		/// <summary>
		/// Hidden scratch rich text box. It turns RTF into plain text, joins notes and holds copies
		/// during duplicate and insert, and it is briefly shown with a wait message while a file
		/// converts.
		/// </summary>
		private RichTextBox _txtNoteDescriptionBackGround;
		private PrintDialog _prntDlg;
		private PrintPreviewDialog _prntPreviewCtrl;
		private System.Drawing.Printing.PrintDocument _printDocument;
		StringReader myReader;
		private PageSetupDialog _printSetupDlg;
		private System.Windows.Forms.ContextMenu _cntxtMnuEdit;
		private System.Windows.Forms.MenuItem _mnuCut;
		private System.Windows.Forms.MenuItem _mnuCopy;
		private System.Windows.Forms.MenuItem _mnuPaste;
		private System.Windows.Forms.MenuItem _mnuUndo; 
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem _mnuClear;
		private System.Windows.Forms.MenuItem _mnuSelectAll;
		private System.Windows.Forms.MenuItem menuItem23;
		private bool boolcaseFlag, boolwordFlag;
		private string strtext, strrepText;
		private int intpos;
		private MenuItem _mnuRemoveNote;
		
		/// <summary>
		/// Win32 GetClassName, called only by SpellCheck with this form's window handle.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int GetClassName(int hWnd, string classname, int nMaxCount);

		/// <summary>
		/// Designer constructor. _FDformData keeps its defaults, so the type stays TIUNKNOWN and
		/// SetAttributes never runs.
		/// </summary>
		public _frmFolio()
		{
			InitializeComponent();	
			NoteFolioUtils.boolIsProcessing = false;
		}
		/// <summary>
		/// Stores the type, path, form kind, window count and memory type, then SetAttributes lays
		/// out the form for that type. Assigning strFolioName goes through FolioData's setter,
		/// which may mark a device-edit path as new and modified. The file itself is read later, in
		/// the Load handler.
		/// </summary>
		public _frmFolio(DocDataType docType, FormType thisForm, string strFileName, int frmCount, TIMEMORYTYPE MEMTYPE)
		{
			InitializeComponent();
			_FDformData.DDTFolioType = docType;
			_FDformData.strFolioName = strFileName;
			_FDformData.DDTFolioType = docType; 
			_FDformData.FTFrmType = thisForm;		
			_FDformData.intFrmCount = frmCount;
			_FDformData._MEMTYPE = MEMTYPE;
			SetAttributes(docType);
			boolLockStatus = false;
			boolRecursiveSearch = false;
			NoteFolioUtils.boolIsProcessing = false;
		}

        /// <summary>
        /// Same setup as the other constructor but without a window count, so intFrmCount stays 0
        /// and new-form titles carry 0.
        /// </summary>
        public _frmFolio(DocDataType docType, FormType thisForm, string strFileName, TIMEMORYTYPE MEMTYPE, bool IsDevExFile)
		{
			InitializeComponent();			
			_FDformData.DDTFolioType	= docType;
			_FDformData.strFolioName	= strFileName;
			_FDformData.DDTFolioType	= docType; 
			_FDformData.FTFrmType		= thisForm;
			_FDformData._MEMTYPE		= MEMTYPE;
			SetAttributes(docType);			
			boolLockStatus				= false;
			NoteFolioUtils.boolIsProcessing = false;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmFolio));
            this._cntxtMnu = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this._mnuRemoveNote = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this._tbfolioCtrl = new NoteFolioTabCtrl();
            this._txtNoteDescription = new System.Windows.Forms.RichTextBox();
            this._sfd = new System.Windows.Forms.SaveFileDialog();
            this._txtNoteDescriptionBackGround = new System.Windows.Forms.RichTextBox();
            this._prntDlg = new System.Windows.Forms.PrintDialog();
            this._printDocument = new System.Drawing.Printing.PrintDocument();
            this._prntPreviewCtrl = new System.Windows.Forms.PrintPreviewDialog();
            this._printSetupDlg = new System.Windows.Forms.PageSetupDialog();
            this._cntxtMnuEdit = new System.Windows.Forms.ContextMenu();
            this._mnuUndo = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this._mnuCut = new System.Windows.Forms.MenuItem();
            this._mnuCopy = new System.Windows.Forms.MenuItem();
            this._mnuPaste = new System.Windows.Forms.MenuItem();
            this._mnuClear = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this._mnuSelectAll = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // _cntxtMnu
            // 
            this._cntxtMnu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this._mnuRemoveNote,
            this.menuItem3});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "&Add Note";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // _mnuRemoveNote
            // 
            this._mnuRemoveNote.Index = 1;
            this._mnuRemoveNote.Text = "Remo&ve Note";
            this._mnuRemoveNote.Popup += new System.EventHandler(this.menuItem2_Popup);
            this._mnuRemoveNote.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "&Duplicate Note";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // _tbfolioCtrl
            // 
            this._tbfolioCtrl.Dock = System.Windows.Forms.DockStyle.Top;
            this._tbfolioCtrl.Location = new System.Drawing.Point(0, 0);
            this._tbfolioCtrl.Name = "_tbfolioCtrl";
            this._tbfolioCtrl.SelectedIndex = 0;
            this._tbfolioCtrl.Size = new System.Drawing.Size(520, 32);
            this._tbfolioCtrl.TabIndex = 2;
            this._tbfolioCtrl.Click += new System.EventHandler(this._tbfolioCtrl_Click);
            this._tbfolioCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this._tbfolioCtrl_MouseDown);
            this._tbfolioCtrl.SelectedIndexChanged += new System.EventHandler(this._tbfolioCtrl_SelectedIndexChanged_1);
            // 
            // _txtNoteDescription
            // 
            this._txtNoteDescription.AcceptsTab = true;
            this._txtNoteDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtNoteDescription.Font = new System.Drawing.Font("TI Uni", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._txtNoteDescription.Location = new System.Drawing.Point(0, 32);
            this._txtNoteDescription.Name = "_txtNoteDescription";
            this._txtNoteDescription.Size = new System.Drawing.Size(520, 301);
            this._txtNoteDescription.TabIndex = 3;
            this._txtNoteDescription.TabStop = false;
            this._txtNoteDescription.Text = "";
            this._txtNoteDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this._txtNoteDescription_KeyDown);
            this._txtNoteDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this._txtNoteDescription_MouseDown);
            this._txtNoteDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._txtNoteDescription_KeyPress);
            this._txtNoteDescription.TextChanged += new System.EventHandler(this._txtNoteDescription_TextChanged);
            this._txtNoteDescription.KeyUp += new System.Windows.Forms.KeyEventHandler(this._txtNoteDescription_KeyUp);
            this._txtNoteDescription.SelectionChanged += new System.EventHandler(this._txtNoteDescription_SelectionChanged);
            // 
            // _sfd
            // 
            this._sfd.Filter = "TI83 Plus AppVar / TI-84 Plus Family(*.8xv)|*.8xv|TI-89 Family(*.89y)|*.89y|TI 92 P" +
                "lus AppVar(*.9xy)|*.9xy|Voyage 200 AppVar(*.v2y)|*.v2y|Text File(*.txt)|*.txt|Ri" +
                "ch Text Format(*.rtf)|*.rtf|Word Document(*.doc)|*.doc";
            this._sfd.FileOk += new System.ComponentModel.CancelEventHandler(this._sfd_FileOk);
            // 
            // _txtNoteDescriptionBackGround
            // 
            this._txtNoteDescriptionBackGround.Location = new System.Drawing.Point(200, 328);
            this._txtNoteDescriptionBackGround.Name = "_txtNoteDescriptionBackGround";
            this._txtNoteDescriptionBackGround.Size = new System.Drawing.Size(168, 24);
            this._txtNoteDescriptionBackGround.TabIndex = 4;
            this._txtNoteDescriptionBackGround.Text = "";
            this._txtNoteDescriptionBackGround.Visible = false;
            // 
            // _prntDlg
            // 
            this._prntDlg.AllowPrintToFile = false;
            this._prntDlg.AllowSelection = true;
            this._prntDlg.AllowSomePages = true;
            this._prntDlg.Document = this._printDocument;
            // 
            // _printDocument
            // 
            this._printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this._printDocument_BeginPrint);
            this._printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this._printDocument_PrintPage);
            // 
            // _prntPreviewCtrl
            // 
            this._prntPreviewCtrl.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this._prntPreviewCtrl.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this._prntPreviewCtrl.ClientSize = new System.Drawing.Size(400, 300);
            this._prntPreviewCtrl.Document = this._printDocument;
            this._prntPreviewCtrl.Enabled = true;
            this._prntPreviewCtrl.Icon = ((System.Drawing.Icon)(resources.GetObject("_prntPreviewCtrl.Icon")));
            this._prntPreviewCtrl.Location = new System.Drawing.Point(-174, 74);
            this._prntPreviewCtrl.MinimumSize = new System.Drawing.Size(375, 250);
            this._prntPreviewCtrl.Name = "_prntPreviewCtrl";
            this._prntPreviewCtrl.TransparencyKey = System.Drawing.Color.Empty;
            this._prntPreviewCtrl.Visible = false;
            // 
            // _printSetupDlg
            // 
            this._printSetupDlg.Document = this._printDocument;
            this._printSetupDlg.MinMargins = new System.Drawing.Printing.Margins(1, 1, 1, 1);
            // 
            // _cntxtMnuEdit
            // 
            this._cntxtMnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._mnuUndo,
            this.menuItem20,
            this._mnuCut,
            this._mnuCopy,
            this._mnuPaste,
            this._mnuClear,
            this.menuItem23,
            this._mnuSelectAll});
            // 
            // _mnuUndo
            // 
            this._mnuUndo.Index = 0;
            this._mnuUndo.Text = "&Undo";
            this._mnuUndo.Click += new System.EventHandler(this._mnuUndo_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 1;
            this.menuItem20.Text = "-";
            // 
            // _mnuCut
            // 
            this._mnuCut.Index = 2;
            this._mnuCut.Text = "Cu&t";
            this._mnuCut.Click += new System.EventHandler(this._mnuCut_Click);
            // 
            // _mnuCopy
            // 
            this._mnuCopy.Index = 3;
            this._mnuCopy.Text = "&Copy";
            this._mnuCopy.Click += new System.EventHandler(this._mnuCopy_Click);
            // 
            // _mnuPaste
            // 
            this._mnuPaste.Index = 4;
            this._mnuPaste.Text = "&Paste";
            this._mnuPaste.Click += new System.EventHandler(this._mnuPaste_Click);
            // 
            // _mnuClear
            // 
            this._mnuClear.Index = 5;
            this._mnuClear.Text = "Cle&ar";
            this._mnuClear.Click += new System.EventHandler(this._mnuClear_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 6;
            this.menuItem23.Text = "-";
            // 
            // _mnuSelectAll
            // 
            this._mnuSelectAll.Index = 7;
            this._mnuSelectAll.Text = "Select A&ll";
            this._mnuSelectAll.Click += new System.EventHandler(this._mnuSelectAll_Click);
            // 
            // _frmFolio
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(520, 333);
            this.Controls.Add(this._txtNoteDescriptionBackGround);
            this.Controls.Add(this._txtNoteDescription);
            this.Controls.Add(this._tbfolioCtrl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "_frmFolio";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Folio";
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.Closing += new System.ComponentModel.CancelEventHandler(this._frmFolio_Closing);
            this.Load += new System.EventHandler(this._frmFolio_Load);
            this.Move += new System.EventHandler(this._frmFolio_Move);
            this.Activated += new System.EventHandler(this._frmFolio_Activated);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the magnitude of the value: -7 gives 7, and 7 stays 7.
		/// </summary>
		private int abs(int thisNumber)
		{
			if(thisNumber < 0)
				thisNumber *= -1;
			else
				thisNumber = thisNumber;
			return thisNumber;
		}

		/// <summary>
		/// Adds a tab only when the folio allows more than one note, which SetAttributes grants to
		/// the 68K types alone. Changing SelectedIndex to the new last tab fires the tab-change
		/// handler, which saves the editor into the tab at idxLastIndex and loads the new tab's
		/// empty Tag. ReNumberNotes then retitles every tab by position. The parent's
		/// boolStateChanged is set in either case.
		/// </summary>
		public void AddNote()
		{
			//While the number of notes has not reached the max number of notes, add notes
			if(this._FDformData.intMaxNotes > 1)
			{
				idxNoteCount++;
				// The title is temporary; ReNumberNotes below overwrites it with the
				// position-based title.
				NoteFolioTabPage newNote = new NoteFolioTabPage((idxNoteCount -1).ToString()+"...");
				newNote.Tag = "";
				this._tbfolioCtrl.TabPages.Add(newNote);
				int currentidx = this._tbfolioCtrl.SelectedIndex;
				// Stores the current editor text into the tab being left, ahead of the handler
				// doing the same.
				this._tbfolioCtrl.SelectedTab.Tag = this._txtNoteDescription.Text;
				this.idxLastIndex = this._tbfolioCtrl.SelectedIndex;
				// This assignment fires _tbfolioCtrl_SelectedIndexChanged_1, which swaps the
				// editor to the new, empty tab before the next line runs.
				this._tbfolioCtrl.SelectedIndex = this._tbfolioCtrl.TabCount - 1;			
				this.currentAction = "Add";
				this.ReNumberNotes();
			}
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
		}

		/// <summary>
		/// Records the selected text and its start as a cut in the current tab's undo record before
		/// Cut removes it, so UndoLastAction can reinsert the text at that offset.
		/// </summary>
		public void CutText()
		{
			//Handle Undo
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.CUT_DELETE_TXT;
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = this._txtNoteDescription.SelectedText;
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart;
			this._txtNoteDescription.Cut();
		}
		
		public void CopyText()
		{
			this._txtNoteDescription.Copy();
		}

		/// <summary>
		/// Gives a single-note document one selected tab. The many casts of SelectedTab to
		/// NoteFolioTabPage and the reads of its tabUndoData then have a target, while the tab
		/// strip itself stays hidden for these types.
		/// </summary>
		private void CreatePlaceHolder()
		{
			NoteFolioTabPage newNote = new NoteFolioTabPage("");
			newNote.Tag = "";
			this._tbfolioCtrl.TabPages.Add(newNote);
			this._tbfolioCtrl.SelectedTab.Tag = this._txtNoteDescription.Text;
			this._tbfolioCtrl.SelectedIndex = 0;
			this._tbfolioCtrl.SelectedTab = newNote;
						 
		}

		/// <summary>
		/// Records a delete in the current tab's undo record: with no selection, the one character
		/// after the caret; with a selection, the selected text. Assigning Text in the selection
		/// branch drops the editor's formatting.
		/// </summary>
		public void ClearText()
		{
			KeyEventArgs thiskeyInfo = new KeyEventArgs(Keys.Delete);

			//Do Undo thing...
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.CUT_DELETE_TXT;
			
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart;
			if(_txtNoteDescription.SelectedText == "")
			{
				if(_txtNoteDescription.SelectionStart < _txtNoteDescription.Text.Length)
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.Text.Substring(_txtNoteDescription.SelectionStart,1);
			}
			else
			{
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.SelectedText;
				if(_txtNoteDescription.SelectionStart < _txtNoteDescription.Text.Length)
				{
					// Assigning Text moves the caret, so the start is saved and put back. Example:
					// in hello with ell selected from 1, the text becomes ho and the caret returns
					// to 1.
					int tmpIntPos = _txtNoteDescription.SelectionStart;
					_txtNoteDescription.Text = _txtNoteDescription.Text.Remove(_txtNoteDescription.SelectionStart,Math.Max(_txtNoteDescription.SelectedText.Length,1));				
					_txtNoteDescription.SelectionStart = tmpIntPos;
				}
			}
		}

		/// <summary>
		/// Reads the first four bytes and returns Encoding.Unicode when they begin with one of four
		/// recognised signatures, otherwise ISO-8859-1. An unseekable stream also gets ISO-8859-1,
		/// and a file shorter than four bytes leaves the unread slots at zero. LoadUnicodeFile
		/// hands the result to StreamReader, and that constructor still honours a byte order mark
		/// it finds, so the choice mostly decides how files without one are read.
		/// </summary>
		public Encoding DetectEncoding(string filePath)
		{
			//Code for determining text format
			Encoding encoding = null;
			FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (fs.CanSeek)
			{
				byte[] bits = new byte[4];
				fs.Read(bits, 0, 4);
				if( (bits[0] == 0xEF && 
					bits[1] == 0xBB &&
					bits[2] == 0xBF) ||
					(bits[0] == 0xFF &&
					bits[1] == 0xFE) ||
					(bits[0] == 0xFE &&
					bits[1] == 0xFF) ||
					(bits[0] == 0x00 &&
					bits[1] == 0x00 &&
					bits[2] == 0xFE &&
					bits[3] == 0xFF)
					)
					encoding = Encoding.Unicode;
				else
					encoding = Encoding.GetEncoding("iso-8859-1");
				fs.Seek(0, SeekOrigin.Begin);
			}
			else
				encoding = Encoding.GetEncoding("iso-8859-1");
			fs.Close();
			return encoding;
		}

		/// <summary>
		/// Copies the current note's text into the hidden box, lets AddNote create and select a new
		/// tab, then puts the copy into both the new tab's Tag and the editor. The hidden box must
		/// hold the copy because AddNote's tab change reloads the editor with the new tab's empty
		/// text.
		/// </summary>
		public void DuplicateNote()
		{
            this._txtNoteDescriptionBackGround.Text = "";
			this._txtNoteDescriptionBackGround.Text = this._txtNoteDescription.Text;
			this._tbfolioCtrl.SelectedTab.Tag = this._txtNoteDescription.Text;
			this.AddNote();			
			this._tbfolioCtrl.SelectedTab.Tag = this._txtNoteDescriptionBackGround.Text;
			this._txtNoteDescription.Text = this._txtNoteDescriptionBackGround.Text;		
			this._txtNoteDescriptionBackGround.Text = "";
		}

		//Estimate the file size calculated from the text.
		public long EstimateFileSize(DocDataType DDTTargetFileType)
		{
			// Saves the visible note into its tab first, so the multi-note branch below reads
			// current text from every Tag.
			SetCurrentText();
			int OverHead68k = 20;
			int OverheadZ80 = 4;
			int intNumNote = this.NoteCount();
			string strOutTxt = "";
			object oleOut = new object();
			// The same marker line that Open68KFile splits on, so the estimate counts the
			// separators a saved folio would hold.
			string strNoteBreak = "==========(Note Break)==========>>";

			//Get the total size of individual notes
			if(this._FDformData.DDTFolioType == DocDataType.TI83PAPPVAR
				|| this._FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE
				|| this._FDformData.DDTFolioType == DocDataType.TITEXTFILE
				|| this._FDformData.DDTFolioType == DocDataType.TIWORDDOC)
			{
				// Single-note types measure only the editor's plain text.
				strOutTxt = this._txtNoteDescription.Text;
			}
			else
			{
				// Each Tag may hold RTF or plain text. Loading it through
				// NoteFolioUtils.ConvertUnicodeToRTF into a fresh box yields plain text, which is
				// joined with the marker between notes.
				_txtNoteDescriptionBackGround = new RichTextBox();
				for(int i = 1; i <= intNumNote; i++)
				{
					_txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i-1].Tag.ToString());
					strOutTxt += this._txtNoteDescriptionBackGround.Text;
					if(i < intNumNote)
					{
						strOutTxt += strNoteBreak; //Append note break to text.
					}
				}
			}

			//Get the length of the file
			
			TITEXTFORMAT bitFormat = default(TITEXTFORMAT);
			// The target type picks the tokenized output format. TIUNKNOWN returns -1, and every
			// non-appvar type returns 0; ValidateFileSize treats -1 as a failure and 0 as always
			// fitting.
			switch(DDTTargetFileType)
			{
				case DocDataType.TI83PAPPVAR:
					bitFormat = TITEXTFORMAT.TI83PTOKENIZEDASCII;
					break;
				case DocDataType.TI89APPVAR:
					bitFormat = TITEXTFORMAT.TI89TOKENIZED;
					break;
				case DocDataType.TI92PAPPVAR:
					bitFormat = TITEXTFORMAT.TI92PTOKENIZED;
					break;
				case DocDataType.TIVOYAGE200APPVAR:
					bitFormat = TITEXTFORMAT.TIV200TOKENIZED;
					break;
				case DocDataType.TIUNKNOWN:
					return -1L;
				default:
					return 0L;
			}
			// PlayerUtility converts the Unicode text into the chosen format and returns it in
			// oleOut as a byte array, whose length becomes the size.
			PlayerUtility converter = new PlayerUtilityClass();
			long longSize = 0L;
			long longTextLength = strOutTxt.Length;

			// Texts of 66560 characters or more skip conversion, and their character count is
			// taken as the byte estimate; shorter texts are converted and measured exactly.
			if(longTextLength < 66560)
			{
				converter.ConvertText(TITEXTFORMAT.TIUNICODETEXT, 
					strOutTxt, 
					bitFormat,
					ref oleOut
					);
				byte [] tmpBytes = (byte [])oleOut;
				longSize = tmpBytes.Length;
			}
			else
			{
				longSize = longTextLength;
			}

			//Estimate the total size.
			switch(DDTTargetFileType)
			{
				// Adds a fixed allowance: 20 for TI83PAPPVAR and 4 for the three other appvar
				// types. Example: a TI89APPVAR text that converts to 1000 bytes is estimated at
				// 1004.
				case DocDataType.TI83PAPPVAR:
					longSize += OverHead68k;
					break;
				case DocDataType.TI89APPVAR:
				case DocDataType.TI92PAPPVAR:
				case DocDataType.TIVOYAGE200APPVAR:
					longSize += OverheadZ80;
					break;
			}
			return longSize;
		}

		/// <summary>
		/// Opens the find dialog modally with the remembered text and options, handing this form to
		/// it through Tag; the dialog count is reset for the new search.
		/// </summary>
		public void Findfrm()
		{
			intFindConfirmationDialogCount = 0;
			frmFindReplaceDlg findDlg = new frmFindReplaceDlg(strText,boolCaseFlag,boolWordFlag);
			findDlg.Owner = this.MdiParent;
			findDlg.Tag = this;
			findDlg.ShowDialog(this);
		}

		/// <summary>
		/// Repeats the last search with the remembered options; nothing happens until some search
		/// has set strText.
		/// </summary>
		public void FindNextfrm()
		{
			intFindConfirmationDialogCount = 0;
			if(strText != null)
				FindTextFunc(strText,boolWordFlag,boolCaseFlag);
		}

		/// <summary>
		/// Searches the editor forward from just after the current selection, selects the hit, and
		/// remembers the text and options for FindNextfrm. When the selection already ends at the
		/// end of the text, or nothing is found, it asks whether to wrap; Yes moves the caret to 0,
		/// sets boolRecursiveSearch and searches again. Example: in abc abc with 0 to 3 selected,
		/// the search starts at 3 and selects 4 to 7; the next call sees the selection ending at 7,
		/// the length, and prompts.
		/// </summary>
		public void FindTextFunc(string strFindText, bool boolWord, bool boolCase)
		{	
			RichTextBoxFinds enumFindQualifier = RichTextBoxFinds.None;

			bool boolEndOfDocFlag = false;

			// WholeWord and MatchCase combine as flags; with both options off the qualifier stays
			// None.
			if(boolWord == true && boolCase == true)
				enumFindQualifier = RichTextBoxFinds.MatchCase|RichTextBoxFinds.WholeWord;
			else
				if(boolWord == true && boolCase == false)
				enumFindQualifier = RichTextBoxFinds.WholeWord;
			else
				if(boolWord == false)
				if(boolCase == true)
					enumFindQualifier = RichTextBoxFinds.MatchCase;

			// After a wrap the caret sits at 0 with no selection, so the search starts at 0, and
			// the flag is cleared so later calls start after the selection again.
			if(this._txtNoteDescription.SelectedText != "" && boolRecursiveSearch == false)
				intPos = this._txtNoteDescription.SelectionStart + this._txtNoteDescription.SelectedText.Length;
			else
			{
				intPos = this._txtNoteDescription.SelectionStart;
				boolRecursiveSearch = false;
			}

			// A search starting at the very end is never run; this flag sends that case straight
			// to the wrap prompt.
			if(this._txtNoteDescription.SelectionStart + this._txtNoteDescription.SelectedText.Length == this._txtNoteDescription.Text.Length)
				boolEndOfDocFlag = true;
			else
				boolEndOfDocFlag = false;
			// idxFound stays 0 when Find is skipped, but the end flag keeps that 0 from being
			// treated as a hit.
			int idxFound = 0;
			if(!boolEndOfDocFlag)
				idxFound = this._txtNoteDescription.Find(strFindText,intPos,this._txtNoteDescription.Text.Length,enumFindQualifier);
			
			//Update class data
			strText = strFindText;
			boolCaseFlag = boolCase;
			boolWordFlag = boolWord;
			if(idxFound >=0 && !boolEndOfDocFlag)
			{
				this._txtNoteDescription.Select(idxFound,strFindText.Length);
				this._txtNoteDescription.HideSelection = false;
			}
			else
			{
				DialogResult res = DialogResult.No;
				res = MessageBox.Show(this,"Search has reached the end of the document. Continue searching from the top?","TI NoteFolio Creator", MessageBoxButtons.YesNo);
				if(res == DialogResult.Yes)
				{
					this._txtNoteDescription.SelectionStart = 0;
					boolRecursiveSearch = true;
					intFindConfirmationDialogCount++;
					FindTextFunc(strFindText,boolWord,boolCase);
				}
			}
		}

		/// <summary>
		/// Lowercases the path and accepts an extension only when its first occurrence sits past
		/// index 0 and ends the name. Example: notes.8xv finds .8xv at 5, and 5 plus 4 equals the
		/// length 9, so the result is TI83PAPPVAR. A name passing none of the seven checks is
		/// TIUNKNOWN.
		/// </summary>
		public DocDataType GetFileType(string file)
		{
			
			DocDataType DDTResult = DocDataType.TIUNKNOWN;

			file = file.ToLower();
			
			int res;
			int idxend;

			if((res = file.IndexOf(".txt", 0, file.Length)) > 0)
				idxend = res;
			else
				idxend = 0;
			
			if(res > 0 && file.Length == idxend + 4)
				DDTResult = DocDataType.TITEXTFILE;
			else
			{
				if((res = file.IndexOf(".rtf", 0, file.Length)) > 0)
					idxend = res;
				else
					idxend = 0;
				if(res > 0 && file.Length == idxend + 4)
					DDTResult = DocDataType.TIRICHEDITFILE;
				else
				{
					if((res = file.IndexOf(".89y", 0, file.Length)) > 0)
						idxend = res;
					else
						idxend = 0;
					if(res > 0 && file.Length == idxend + 4)
						DDTResult = DocDataType.TI89APPVAR;
					else
					{
						if((res = file.IndexOf(".8xv", 0, file.Length)) > 0)
							idxend = res;
						else
							idxend = 0;
						if(res > 0 && file.Length == idxend + 4)
							DDTResult = DocDataType.TI83PAPPVAR;
						else
						{
							if((res = file.IndexOf(".9xy", 0, file.Length)) > 0)
								idxend = res;
							else
								idxend = 0;
							if(res > 0 && file.Length == idxend + 4)
								DDTResult = DocDataType.TI92PAPPVAR;
							else
							{
								if((res = file.IndexOf(".v2y", 0, file.Length)) > 0)
									idxend = res;
								else
									idxend = 0;
								if(res > 0 && file.Length == idxend + 4)
									DDTResult = DocDataType.TIVOYAGE200APPVAR;
								else
								{
									//Check if it is TI WORD doc.
									if((res = file.IndexOf(".doc", 0, file.Length)) > 0)
										idxend = res;
									else
										idxend = 0;
									if(res > 0 && file.Length == idxend + 4)
										DDTResult = DocDataType.TIWORDDOC;
									else
										DDTResult = DocDataType.TIUNKNOWN;
								}
							}
						}
					}
				}
			}
			return DDTResult;
		}

		/// <summary>
		/// Maps the save dialog's 1-based FilterIndex to a type in the order of _sfd.Filter: 1 8xv,
		/// 2 89y, 3 9xy, 4 v2y, 5 txt, 6 rtf, 7 doc. Any other value gives TIUNKNOWN, and
		/// GetCurrentFilterIndex performs the reverse mapping.
		/// </summary>
		public DocDataType GetTypeFromFilter(int index)
		{
			DocDataType DDTResult = DocDataType.TIUNKNOWN;

			if (index == 5)
				DDTResult = DocDataType.TITEXTFILE;
			else if (index == 6)
				DDTResult = DocDataType.TIRICHEDITFILE;
			else if (index == 2)
				DDTResult = DocDataType.TI89APPVAR;
			else if (index == 1)
				DDTResult = DocDataType.TI83PAPPVAR;
			else if (index == 3)
				DDTResult = DocDataType.TI92PAPPVAR;
			else if (index == 4)
				DDTResult = DocDataType.TIVOYAGE200APPVAR;
			else if (index == 7)
				DDTResult = DocDataType.TIWORDDOC;
			else
				DDTResult = DocDataType.TIUNKNOWN;
			return DDTResult;
		}

		/// <summary>
		/// Example: a path ending in notes.8xv gives notes.
		/// </summary>
		public string GetVarNameFromPath(string strFilePath)
		{
			string strTmp = Path.GetFileNameWithoutExtension(strFilePath);
			return strTmp;
		}

		/// <summary>
		/// Reverse of GetTypeFromFilter: the filter entry that matches the document's current type,
		/// or 0 when none does.
		/// </summary>
		private int GetCurrentFilterIndex()
		{
			// index remains 0 if doctype does not match any type
			int index = 0;

			switch(_FDformData.DDTFolioType)
			{
				case DocDataType.TI83PAPPVAR:
					index							= 1;
					break;
				case DocDataType.TI89APPVAR:
					index							= 2;
					break;
				case DocDataType.TI92PAPPVAR:
					index							= 3;
					break;
				case DocDataType.TIVOYAGE200APPVAR:
					index							= 4;
					break;
				case DocDataType.TIRICHEDITFILE:
					index							= 6;
					break;
				case DocDataType.TITEXTFILE:
					index							= 5;
					break;
				case DocDataType.TIWORDDOC:
					index							= 7;
					break;
			}

			return index;
		}

		/// <summary>
		/// Builds a numbered variable name by trimming the base to 7, 6 or 5 characters for numbers
		/// of 1, 2 or 3 digits, so name plus number fits in eight characters. Example: Chemistry
		/// with 12 gives Chemis12. Numbers of 1000 or more, and negative numbers, leave the base
		/// untrimmed.
		/// </summary>
		private string GenerateString(string strName, int intNumNote)
		{
			if(intNumNote >= 0 && intNumNote < 10)
			{
				strName = strName.Substring(0,Math.Min(7,strName.Length));
			}
			else
				if(intNumNote > 9 && intNumNote < 100)
			{
				strName = strName.Substring(0,Math.Min(6,strName.Length));
			}
			else
				if(intNumNote > 99 && intNumNote < 1000)
			{
				strName = strName.Substring(0,Math.Min(5,strName.Length));
			}

			strName += intNumNote.ToString();
			return strName;

		}

		/// <summary>
		/// Only 68K folios with two or more notes show the note picker. Choosing a note selects its
		/// tab, which fires the tab-change handler to save and load the editor.
		/// </summary>
		public void GoToNote()
		{
			if(this.IsFolio68K() && this.NoteCount() > 1)
			{
				SetCurrentText();
				_frmSelectNotes goNoteFrm = new _frmSelectNotes(this._tbfolioCtrl);
				goNoteFrm.ShowDialog(this);
				if(goNoteFrm.boolGo == true)
				{
					this._tbfolioCtrl.SelectedIndex = goNoteFrm.intSelectedNote;
				}
			}
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
		}

		/// <summary>
		/// Appends a file's contents to this document after rejecting unknown extensions and
		/// invalid Word files. The folio type decides how 68K appvars enter: single-note folios
		/// flatten their notes into the current text, while 68K folios get one new tab per note.
		/// Every other source type is appended as plain text to the current note. Returns false
		/// only for a rejected file.
		/// </summary>
		private bool InsertFromFile(string file)
		{
			DocDataType DDTtype = GetFileType(file);

			// don't insert a file whose document type is unknown
			if (DDTtype == DocDataType.TIUNKNOWN)
			{
				NoteFolioUtils.ShowErrorMessage(this, null, "UNKNOWN_FORMAT");
				return false;
			}

			// don't insert a .doc file if it's not a valid Word doc
			if (DDTtype == DocDataType.TIWORDDOC && !NoteFolioUtils.ValidWordDocument(file))
			{
				return false;
			}

			if(_FDformData.DDTFolioType == DocDataType.TI83PAPPVAR)
			{
				switch (DDTtype)
				{
					case DocDataType.TI89APPVAR:
					case DocDataType.TI92PAPPVAR:
					case DocDataType.TIVOYAGE200APPVAR:
						Insert68KAppVarWithoutTabs(file);
						break;
					case DocDataType.TI83PAPPVAR:
						InsertZ80AppVar(file);
						break;
					case DocDataType.TIWORDDOC:
						if (NoteFolioUtils.ValidWordDocument(file))
						{
							InsertWordDoc(file);
						}
						else
						{
							return false;
						}
						break;
					case DocDataType.TITEXTFILE:
						InsertPlainText(file);
						break;
					case DocDataType.TIRICHEDITFILE:
						InsertRichText(file);
						break;
				}
			}
			else
				if(_FDformData.DDTFolioType == DocDataType.TI89APPVAR || _FDformData.DDTFolioType == DocDataType.TI92PAPPVAR || _FDformData.DDTFolioType == DocDataType.TIVOYAGE200APPVAR)
			{
				switch (DDTtype)
				{
					case DocDataType.TI89APPVAR:
					case DocDataType.TI92PAPPVAR:
					case DocDataType.TIVOYAGE200APPVAR:
						Insert68KAppVar(file);
						break;
					case DocDataType.TI83PAPPVAR:
						InsertZ80AppVar(file);
						break;
					case DocDataType.TITEXTFILE:
						InsertPlainText(file);
						break;
					case DocDataType.TIRICHEDITFILE:
						InsertRichText(file);
						break;
					case DocDataType.TIWORDDOC:
						InsertWordDoc(file);
						break;
				}
			}
			else
				if(_FDformData.DDTFolioType == DocDataType.TITEXTFILE || _FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE)
			{
				switch (DDTtype)
				{
					case DocDataType.TI89APPVAR:
					case DocDataType.TI92PAPPVAR:
					case DocDataType.TIVOYAGE200APPVAR:
						Insert68KAppVarWithoutTabs(file);
						break;
					case DocDataType.TI83PAPPVAR:
						InsertZ80AppVar(file);
						break;
					case DocDataType.TITEXTFILE:
						InsertPlainText(file);
						break;
					case DocDataType.TIRICHEDITFILE:
						InsertRichText(file);
						break;
					case DocDataType.TIWORDDOC:
						InsertWordDoc(file);
						break;
				}
			}
			return true;	
		}

		/// <summary>
		/// Has the converter write the appvar as Unicode text to a temp file, splits that text on
		/// the note-break marker, rejoins the notes with a dashed line and appends the result to
		/// the editor. Example: converted text A, marker line, B yields notes A and B, and the editor
		/// gains A, a newline, six dashes, a newline, then B.
		/// </summary>
		private void Insert68KAppVarWithoutTabs(string file)
		{
			Caller RecCon = new Caller();
			
			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
			TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

            // target = TI-89, if file is TI-83 Plus, TI-84 Plus, TI-89 Titanium it's irrelevant
            NoteFolioUtils.boolIsProcessing = true;
            // The converter writes its text output to the temp path passed as destination; the
            // same string also serves as the target name argument.
            converter.Convert(file,                             /* Src File Path */
                      null,                      /* Src Var Name */
                      TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
                      CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
                      ref lpTempPath_FileOnly,              /* destination file path */
                      ref lpTempPath_FileOnly,              /* target var name */
                      ref objOutput,                             /* output SlashSelect */
                      ref tiDevType,                       /* Target Device Type */
                      ref ConvertType,                     /* Convert to Unicode chars */
                      CONVERTACTION.CONVERTACTION_SAVLOCDES);     /* SAVE TO REPRESENTATION */
            NoteFolioUtils.boolIsProcessing = false;

			// The hidden box shows a wait message until the loaded text replaces it.
			this._txtNoteDescriptionBackGround.Visible = true;
			this._txtNoteDescriptionBackGround.Text = "Please Wait...";
			//Temporary solution: use dll and load the file.  Since the file encoding is unknown.
			//This functionality does not exist in Creator UTILS.
			this._txtNoteDescriptionBackGround.Text = LoadUnicodeFile(lpTempPath_FileOnly);
			
			string strNoteDebug = "==========(Note Break)==========>>";
			int idxNoteCount = 1;
			int idxFound = 0;
			// Counts markers; each hit restarts the search one character later, and n markers mean
			// n + 1 notes.
			while((idxFound = this._txtNoteDescriptionBackGround.Find(strNoteDebug, idxFound, -1, RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord)) >= 0)
			{
				idxFound++;
				idxNoteCount++;
			}
			string [] strAryTbData = new string[idxNoteCount];
			idxFound = 0;
			// Cuts the text between markers, without the newlines that put each marker on a line of
			// its own. After each cut the position skips the marker's length, and when Find returns
			// -1 the last note runs to the end of the text.
			for(int i = 0, tempPos = 0; i < idxNoteCount; i++)
			{
				idxFound = this._txtNoteDescriptionBackGround.Find(strNoteDebug, idxFound, -1, RichTextBoxFinds.NoHighlight | RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord);
				if (idxFound < 0)
					idxFound = this._txtNoteDescriptionBackGround.Text.Length;
				strAryTbData[i] = this._txtNoteDescriptionBackGround.Text.Substring(tempPos,idxFound-tempPos).Trim('\n');
				tempPos = idxFound;    //New Temp Position
				tempPos += strNoteDebug.Length; //Add an offset for strNoteDebug.Length
				idxFound = tempPos;
			}

			// Now combine all notes, separated by a note break
			string strInputString = "";
			string noteBreak = "\n------\n";
			for(int i = 1; i <= idxNoteCount; i++)
			{
				strInputString += strAryTbData[i-1];
				if(i < idxNoteCount)
					strInputString += noteBreak;
			}

			//Set _txtNoteDescription.
			if(idxNoteCount >=1)
			{
				this._txtNoteDescriptionBackGround.Visible = false;
				// Appending to the editor's plain Text and rebuilding through ConvertUnicodeToRTF
				// drops any formatting the current note had.
				this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text + strInputString); 	
			}
			// The temp file is removed, and modified is set so closing prompts to save.
			File.Delete(lpTempPath_FileOnly);
			this._FDformData.boolModifiedFlag = true;
		}

		/// <summary>
		/// Same conversion and marker split as Insert68KAppVarWithoutTabs, but each note becomes a
		/// new tab after the existing ones, holding plain text in Tag; the current note and editor
		/// stay unchanged. Titles use TabCount + 1 at the moment each tab is added, so three notes
		/// added to a two-tab folio are titled 3..., 4... and 5....
		/// </summary>
		private void Insert68KAppVar(string file)
		{
			Caller RecCon = new Caller();

			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
			TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

            // target = TI-89, if file is TI-83 Plus, TI-84 Plus, TI-89 Titanium it's irrelevant
            NoteFolioUtils.boolIsProcessing = true;
            converter.Convert(file,                             /* Src File Path */
                      null,                      /* Src Var Name */
                      TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
                      CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
                      ref lpTempPath_FileOnly,              /* destination file path */
                      ref lpTempPath_FileOnly,              /* target var name */
                      ref objOutput,                             /* output SlashSelect */
                      ref tiDevType,                       /* Target Device Type */
                      ref ConvertType,                     /* Convert to Unicode chars */
                      CONVERTACTION.CONVERTACTION_SAVLOCDES);     /* SAVE TO REPRESENTATION */
            NoteFolioUtils.boolIsProcessing = false;

			this._txtNoteDescriptionBackGround.Visible = true;
			this._txtNoteDescriptionBackGround.Text = "Please Wait...";
			//Temporary solution: use dll and load the file.  Since the file encoding is unknown.
			//This functionality does not exist in Creator UTILS.
			this._txtNoteDescriptionBackGround.Text = LoadUnicodeFile(lpTempPath_FileOnly);
			
			string strNoteDebug = "==========(Note Break)==========>>";
			int idxNoteCount = 1;
			int idxFound = 0;
			while((idxFound = this._txtNoteDescriptionBackGround.Find(strNoteDebug, idxFound, -1, RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord)) >= 0)
			{
				idxFound++;
				idxNoteCount++;
			}
			string [] strAryTbData = new string[idxNoteCount];
			idxFound = 0;
			for(int i = 0, tempPos = 0; i < idxNoteCount; i++)
			{
				idxFound = this._txtNoteDescriptionBackGround.Find(strNoteDebug, idxFound, -1, RichTextBoxFinds.NoHighlight | RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord);
				if (idxFound < 0)
					idxFound = this._txtNoteDescriptionBackGround.Text.Length;
				strAryTbData[i] = this._txtNoteDescriptionBackGround.Text.Substring(tempPos,idxFound-tempPos).Trim('\n');
				tempPos = idxFound;    //New Temp Position
				tempPos += strNoteDebug.Length; //Add an offset for strNoteDebug.Length
				idxFound = tempPos;
			}

			// Append the n notes to the tabcontrol
			for(int i = 1; i <= idxNoteCount; i++)
			{
				//Create a new note and set its contents equal to the note text
				int thisNoteNum = this._tbfolioCtrl.TabCount + 1;
				NoteFolioTabPage thisNote = new NoteFolioTabPage(thisNoteNum.ToString()+"...");
				thisNote.Tag = strAryTbData[i-1];
				this._tbfolioCtrl.TabPages.Add(thisNote);
			}
				this._txtNoteDescriptionBackGround.Visible = false;
			File.Delete(lpTempPath_FileOnly);
			this._FDformData.boolModifiedFlag = true;
		}

		/// <summary>
		/// Appends the file's decoded text to the editor's plain text and rebuilds the RTF; the
		/// hidden box is then disabled and hidden.
		/// </summary>
		private void InsertPlainText(string file)
		{
			int currentPos = _txtNoteDescription.SelectionStart;
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text + this.LoadUnicodeFile(file));			
			this._txtNoteDescriptionBackGround.Enabled = false;
			this._txtNoteDescriptionBackGround.Visible = false;			
		}

		/// <summary>
		/// Loads the RTF file into the hidden box only to extract its plain text, which is appended
		/// to the editor; the file's own formatting is not kept.
		/// </summary>
		private void InsertRichText(string file)
		{
			this._txtNoteDescriptionBackGround.Enabled = true;
			this._txtNoteDescriptionBackGround.Visible = true;
			this._txtNoteDescriptionBackGround.LoadFile(file,RichTextBoxStreamType.RichText);
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text + this._txtNoteDescriptionBackGround.Text); 
			this._txtNoteDescriptionBackGround.Enabled = false;
			this._txtNoteDescriptionBackGround.Visible = false;
		}

		/// <summary>
		/// Converts the Word file to a temp Unicode text file, passes it through the hidden box as
		/// RTF, and appends its plain text to the editor before deleting the temp file.
		/// </summary>
		private void InsertWordDoc(string file)
		{
			Caller RecCon = new Caller();
			
			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
			TINoteFolioConverterClass thisConverter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

            NoteFolioUtils.boolIsProcessing = true;
            thisConverter.Convert(file,                             /* Src File Path */
                      null,                      /* Src Var Name */
                      TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
                      CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
                      ref lpTempPath_FileOnly,              /* destination file path */
                      ref lpTempPath_FileOnly,              /* target var name */
                      ref objOutput,                             /* output SlashSelect */
                      ref tiDevType,                       /* Target Device Type */
                      ref ConvertType,                     /* Convert to Unicode chars */
                      CONVERTACTION.CONVERTACTION_SAVLOCDES);     /* SAVE TO REPRESENTATION */
            NoteFolioUtils.boolIsProcessing = false;

			this._txtNoteDescriptionBackGround.Visible = true;
			this._txtNoteDescriptionBackGround.Text = "Please Wait...";
			this._txtNoteDescriptionBackGround.Rtf = this.ConvertUnicodeToRTF(LoadUnicodeFile(lpTempPath_FileOnly));
			//Append TEXTFILE to current text.
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text + this._txtNoteDescriptionBackGround.Text); 
			this._txtNoteDescriptionBackGround.Visible = false;
			File.Delete(lpTempPath_FileOnly);
			this._FDformData.boolModifiedFlag = false;
		}

		/// <summary>
		/// Converts the appvar to temp Unicode text and appends that text to the editor in the same
		/// way as InsertWordDoc.
		/// </summary>
		private void InsertZ80AppVar(string file)
		{
			Caller RecCon = new Caller();
			
			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();

			TIVarExClass TIV = new TIVarExClass();
			TIV.LoadFromFile(file,0);

			TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

            // target = TI-89, if file is TI-83 Plus, TI-84 Plus, TI-89 Titanium it's irrelevant
            NoteFolioUtils.boolIsProcessing = true;
            converter.Convert(file,                             /* Src File Path */
                      null,                      /* Src Var Name */
                      TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
                      CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
                      ref lpTempPath_FileOnly,              /* destination file path */
                      ref lpTempPath_FileOnly,              /* target var name */
                      ref objOutput,                             /* output SlashSelect */
                      ref tiDevType,                       /* Target Device Type */
                      ref ConvertType,                     /* Convert to Unicode chars */
                      CONVERTACTION.CONVERTACTION_SAVLOCDES);     /* SAVE TO REPRESENTATION */
            NoteFolioUtils.boolIsProcessing = false;

			this._txtNoteDescriptionBackGround.Visible = true;
			this._txtNoteDescriptionBackGround.Text = "Please Wait...";
			this._txtNoteDescriptionBackGround.Rtf = this.ConvertUnicodeToRTF(LoadUnicodeFile(lpTempPath_FileOnly));
			//Append TEXTFILE to current text.
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text + this._txtNoteDescriptionBackGround.Text); 
			this._txtNoteDescriptionBackGround.Visible = false;
			File.Delete(lpTempPath_FileOnly);
			this._FDformData.boolModifiedFlag = false;
		}

		public bool IsEmptyText()
		{
			if(_txtNoteDescription.Text == "")
				return true;
			else
				return false;
		}

		/// <summary>
		/// True for the three types that hold several notes in tabs; note navigation, GoToNote and
		/// SetCurrentText act only for these.
		/// </summary>
		private bool IsFolio68K()
		{
			if(this._FDformData.DDTFolioType == DocDataType.TI89APPVAR
				|| this._FDformData.DDTFolioType == DocDataType.TI92PAPPVAR
				|| this._FDformData.DDTFolioType == DocDataType.TIVOYAGE200APPVAR)
				return true;
			else
				return false;
		}

		public bool IsTextSelected()
		{
			if(this._txtNoteDescription.SelectedText == "")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Opens the file for reading with FileShare.Read and keeps the stream, so other programs
		/// can still read it but cannot open it for writing while this form holds it. When the open
		/// fails, for instance for a missing file, it returns false and boolLockStatus is left as
		/// it was.
		/// </summary>
		public bool LockFile(string strFile)
		{
			try
			{
				FileInfo fileSourceFile = new FileInfo( strFile );
				fsLock = fileSourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);						
				boolLockStatus = true;
				return true;
			}
			catch
			{
				// unable to open file for modification
				return false;
			}
		}

		/// <summary>
		/// Returns 128 when the main window's boolMEMArchive is 1 and 0 otherwise; SendToDevice ORs
		/// the result into its CONVERTACTION flags.
		/// </summary>
		public uint GetMemType()
		{
			if(((_frmMainWindow)this.MdiParent).boolMEMArchive == 1)
				return 128;
			else
				return 0;
		}

		/// <summary>
		/// Storage name for the class transaction XML, chosen by the same boolMEMArchive flag as
		/// GetMemType.
		/// </summary>
		public string GetMemTypeString()
		{
			if(((_frmMainWindow)this.MdiParent).boolMEMArchive == 1)
				return "Archive";
			else
				return "Ram";
		}

		/// <summary>
		/// The merge dialog works on this tab strip. On OK the field is pointed at the dialog's
		/// result control, ResetDocumentTabCtrl reloads the editor and retitles the tabs, and
		/// idxLastIndex follows the new selection. Text undo for the current tab is turned off
		/// before the dialog opens.
		/// </summary>
		public void MergeNotes()
		{
			SetCurrentText();
			_frmMergeReorderNotes thisFrm = new _frmMergeReorderNotes(_tbfolioCtrl);
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = false;
			DialogResult dialogFinalresult = thisFrm.ShowDialog(this);
			if (dialogFinalresult == DialogResult.OK)
			{
				_tbfolioCtrl = thisFrm.folioCtrlResult;
				this.ResetDocumentTabCtrl();
				this.idxLastIndex = this._tbfolioCtrl.SelectedIndex;
			}			
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
		}

		/// <summary>
		/// Wraps around: with three tabs, index 0 moves to 2. Only 68K folios move.
		/// </summary>
		public void MoveToPreviousNote()
		{
			if(this.IsFolio68K())
			{
				int selected_idx = this._tbfolioCtrl.SelectedIndex;
				if(selected_idx==0)
					selected_idx = this._tbfolioCtrl.TabCount -1;
				else
					selected_idx--;

				if(selected_idx >= 0)
					this._tbfolioCtrl.SelectedIndex = selected_idx;
			}
		}

		/// <summary>
		/// Wraps from the last tab to the first: with three tabs, index 2 moves to 0.
		/// </summary>
		public void MoveToNextNote()
		{
			if(this.IsFolio68K())
			{
				int selected_idx = this._tbfolioCtrl.SelectedIndex;
				if(selected_idx==this._tbfolioCtrl.TabCount -1)
					selected_idx = 0;
				else
					selected_idx++;
				if(selected_idx >= 0)
					this._tbfolioCtrl.SelectedIndex = selected_idx;
			}	
		}
		/// <summary>
		/// Counts tabs. Single-note documents normally have their one placeholder tab, so the count
		/// is 1 for them.
		/// </summary>
		public int NoteCount()
		{
			return this._tbfolioCtrl.TabPages.Count;
		}

		/// <summary>
		/// Converts the Word file to a temp text file and loads it as the editor's content, then
		/// titles the window with the compacted path. The temp name is GetTempFileName's result
		/// with .tmp replaced by .txt.
		/// </summary>
		private void OpenWordDoc()
		{
			Caller RecCon = new Caller();
			
			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
			lpTempPath_FileOnly = lpTempPath_FileOnly.Replace(".tmp",".txt");
			TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

			//Call COM handler to save the TI data to the PC as a TEXT file:
			NoteFolioUtils.boolIsProcessing = true;
			converter.Convert(this._FDformData.strFolioName,
									null,
									TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,
									CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED,
									ref lpTempPath_FileOnly,
									ref lpTempPath_FileOnly,
									ref objOutput,							
									ref tiDevType,
									ref ConvertType,
									CONVERTACTION.CONVERTACTION_SAVLOCDES);	
			NoteFolioUtils.boolIsProcessing = false;
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(LoadUnicodeFile(lpTempPath_FileOnly));					
			this.Text = _FDformData.strFolioName;
			File.Delete(lpTempPath_FileOnly);
			this.Text = NoteFolioUtils.CompactPath(this._FDformData.strFolioName, MAX_DISP_LEN);
			_FDformData.boolModifiedFlag = false;		
		}

		/// <summary>
		/// Converts the appvar to temp Unicode text and loads it into the editor; a group document
		/// shows the group file's path as its title. CreatePlaceHolder adds the one tab this type
		/// needs, and modified is cleared because loading fired TextChanged.
		/// </summary>
		private void OpenZ80File()
		{
			Caller RecCon = new Caller();
			
			string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
			lpTempPath_FileOnly = lpTempPath_FileOnly.Replace(".tmp",".txt");
			TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
			object objOutput = null;
			TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
			CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;

            // target = TI-89, if file is TI-83 Plus, TI-84 Plus, TI-89 Titanium it's irrelevant
            NoteFolioUtils.boolIsProcessing = true;
            converter.Convert(this._FDformData.strFolioName,	        /* Src File Path */
									    null,                      /* Src Var Name */
									    TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
									    CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
									    ref lpTempPath_FileOnly,              /* destination file path */
									    ref lpTempPath_FileOnly,              /* target var name */
									    ref objOutput,                             /* output SlashSelect */
									    ref tiDevType,                       /* Target Device Type */
									    ref ConvertType,                     /* Convert to Unicode chars */
									    CONVERTACTION.CONVERTACTION_SAVLOCDES); 	
            NoteFolioUtils.boolIsProcessing = false;
			this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(LoadUnicodeFile(lpTempPath_FileOnly));
			this.Text = _FDformData.strFolioName;
			File.Delete(lpTempPath_FileOnly);
			if(this.IsGroup)
			{
				this.Text = NoteFolioUtils.CompactPath(strGroupFilePath, MAX_DISP_LEN);
			}
			else
			{
				this.Text = NoteFolioUtils.CompactPath(this._FDformData.strFolioName, MAX_DISP_LEN);
			}			
			CreatePlaceHolder();
			_FDformData.boolModifiedFlag = false;		
		}

		/// <summary>
		/// Converts the folio to Unicode text, splits it on the note-break marker and creates one
		/// tab per note, titled from 1... onward, each holding plain text in Tag; the editor shows
		/// note 1. Any failure is shown in a message rather than thrown.
		/// </summary>
		private void Open68KFile()
		{
			try
			{
				Caller RecCon = new Caller();

				string lpTempPath_FileOnly = System.IO.Path.GetTempFileName();
				TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
				object objOutput                   = null;
				TIDEVICETYPE          tiDevType    = TIDEVICETYPE.A_TIDEVICETYPE_TI89;
				CONVERTDATATYPE       ConvertType  = CONVERTDATATYPE.CONVERTDATATYPE_UNICODE;
			
				// target = TI-89, if file is TI-83 Plus, TI-84 Plus, TI-89 Titanium it's irrelevant
				NoteFolioUtils.boolIsProcessing = true;
				converter.Convert(this._FDformData.strFolioName,    /* Src File Path */
										null,                       /* Src Var Name */
										TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,         /* Src type - just needed for .89b files */
										CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED, /* Assume filename carries extension */
										ref lpTempPath_FileOnly,    /* destination file path */
										ref lpTempPath_FileOnly,    /* target var name */
										ref objOutput,              /* output SlashSelect */
										ref tiDevType,              /* Target Device Type */
										ref ConvertType,            /* Convert to Unicode chars */
										CONVERTACTION.CONVERTACTION_SAVLOCDES);  
				NoteFolioUtils.boolIsProcessing = false;

				string strInputString = LoadUnicodeFile(lpTempPath_FileOnly);

				//Parse input for notebreaks			
				string strNoteDebug = "\n==========(Note Break)==========>>\n";
				string strNoteDebug1 = "==========(Note Break)==========>>";
				int idxNoteCount = 1;
				int idxFound = 0;
				// Counts markers with plain IndexOf; each hit restarts one character later, and n
				// markers give n + 1 notes.
				while((idxFound = strInputString.IndexOf(strNoteDebug1, idxFound)) >= 0)
				{					
					idxFound++;
					idxNoteCount++;
				}
				string [] strAryTbData = new string[idxNoteCount];
				idxFound = 0;
				for(int i = 0, tempPos = 0; i < idxNoteCount; i++)
				{
					idxFound = strInputString.IndexOf(strNoteDebug, idxFound);
					if(idxFound < 0)
						idxFound = strInputString.Length;
					strAryTbData[i] = strInputString.Substring(tempPos, idxFound-tempPos);
					tempPos = idxFound;    //New Temp Position
					// The cut skips the marker line with the newlines on both sides, as SaveFile
					// joins notes. Example: A, newline, marker, newline, B gives notes A and B.
					tempPos += strNoteDebug.Length; //Add an offset for strNoteDebug.Length
					idxFound = tempPos;
				}

				// Create new tabcontrol with n notes
				for(int i = 1; i <= idxNoteCount; i++)
				{
					//Create a new note and set its contents equal to the note text
					NoteFolioTabPage thisNote = new NoteFolioTabPage(i.ToString()+"...");
					thisNote.Tag = strAryTbData[i-1];
					this._tbfolioCtrl.TabPages.Add(thisNote);
				}
				//Set _txtNoteDescription.
				this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(strAryTbData[0]); 			
				File.Delete(lpTempPath_FileOnly);
				this.Text = NoteFolioUtils.CompactPath(this._FDformData.strFolioName, MAX_DISP_LEN);
	  		
			
				_FDformData.boolModifiedFlag = false;
				// Keeps the note count so AddNote numbers new tabs after the loaded ones.
				this.idxNoteCount = idxNoteCount;
			}
			catch(Exception e)
			{
				NoteFolioUtils.ShowErrorMessage(this, null, e.Message);
			}
		}

		/// <summary>
		/// Checks a chosen save path. For calculator extensions it validates the variable name,
		/// offers the corrected name and may ask about overwriting; for other paths it refuses
		/// names holding a dot unless they contain .rtf, .txt or .doc. intResult is 1 to go ahead
		/// and 0 to stop, and strUpdatedFileName carries the path, possibly renamed.
		/// </summary>
		private void OnFileOkEvent(out int intResult, ref string strFileName, out string strUpdatedFileName)
		{
			string strBeforeVarName = strFileName;
			string strRawfileName = GetVarNameFromPath(strBeforeVarName);
			string strTempVarName = strRawfileName;

			intResult = 1;
			strUpdatedFileName = strFileName;

			DocDataType DDTtype = GetFileType(strBeforeVarName);
			IVarEx IVxLocal = new TIVarExClass();
			NordeRio.TIDEVICETYPE TIDEVICEDET = NoteFolioUtils.GetTIDeviceType(null,strBeforeVarName);
			if(TIDEVICEDET != NordeRio.TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN)
			{
				if(DocDataType.TIUNKNOWN == DDTtype)
					DDTtype = NoteFolioUtils.GetDocDataType(TIDEVICEDET);	
				IVxLocal.ValidateVarName(ti_data_types.TI_AppVariable, TIDEVICEDET, ref strTempVarName);

				// ValidateVarName rewrites strTempVarName in place, so a difference from the raw
				// name means it was changed to suit the device.
				if( strRawfileName != strTempVarName)
				{
					if(MessageBox.Show(this,NoteFolioUtils.LoadString("MESS_COMP_VARNAME")+"\n"+NoteFolioUtils.LoadString("MESS_NEW_VARNAME")+"\""+strTempVarName+"\". "+NoteFolioUtils.LoadString("MESS_CONFIRM_CONT"),"TI NoteFolio Creator",MessageBoxButtons.OKCancel) == DialogResult.Cancel)
					{
						intResult = 0;
						strUpdatedFileName = "";
					}
					else
					{
						// Only the file name takes the corrected name; the folder stays.
						strUpdatedFileName = Path.Combine(Path.GetDirectoryName(strFileName), strTempVarName + Path.GetExtension(strFileName));
						if(File.Exists(strUpdatedFileName))
						{
							if(MessageBox.Show(this,strUpdatedFileName+" "+NoteFolioUtils.LoadString("MESS_FILE_EXISTS")+"\n"+NoteFolioUtils.LoadString("MESS_WANT_REPLACE"),"TI NoteFolio Creator",MessageBoxButtons.YesNo) == DialogResult.No)
								intResult = 0;
							else
								intResult = 1;
						}
						else
							intResult = 1;
					}
				}
			}
			else
			{
                string strLowerFileName = strFileName.ToLower();

                // if there are any more than one "." in the filename
                if (strLowerFileName.Split(new char[] { '.' }).Length >= 2 &&
                   (strLowerFileName.IndexOf(".rtf") < 0 && strLowerFileName.IndexOf(".txt") < 0 && strLowerFileName.IndexOf(".doc") < 0))
                {
                    intResult = 0;
                    MessageBox.Show("Invalid File Extension. Please use a valid extension.");
                }
                else
					intResult = 1;

				strUpdatedFileName = strFileName;
			}
			
		}

		/// <summary>
		/// Accepts every path unchanged with result 1.
		/// </summary>
		private void OnFileOkOpenEvent(out int intResult, ref string strFileName, out string strUpdatedFileName)
		{
			string strBeforeVarName = strFileName;
			
			intResult = 1;
			strUpdatedFileName = strFileName;
		}

		private string ConvertUnicodeToRTF(string strTIUniText)
		{
			StringBuilder sbRTF = new StringBuilder();
				
			// Preamble
			string header = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 TI Uni;}}" + "\r\n";
			string default_header = @"\uc1\pard\f0\fs26 ";  // fs26 sets font size 13
			string footer = "}\r\n";

			string strCarraigeReturnLookup;

			// \r\n becomes the break marker when it appears anywhere, otherwise \n; in text that
			// mixes both, only the \r\n breaks get \par.
			if (strTIUniText.IndexOf("\r\n") < 0)
				strCarraigeReturnLookup = "\n";
			else
				strCarraigeReturnLookup = "\r\n";


			if (strTIUniText.Length == 0)
				return strTIUniText;

			else if (strTIUniText.IndexOf(header, 0, Math.Min(header.Length, strTIUniText.Length)) == 0)
				return strTIUniText;

			else
			{
			// Document content
			sbRTF.Append(header);
			sbRTF.Append(default_header);

            int newline_idx = strTIUniText.IndexOf(strCarraigeReturnLookup);

            for (int i = 0; i < strTIUniText.Length; i++)
            {
                // \par is written before the break character, which is still copied below.
                // Example: a{b, newline, c becomes a\{b\par, then the newline, then c, between
                // header and footer.
                if (i == newline_idx) // Escape newlines after each one in the text.
                {
                    sbRTF.Append("\\par");
                    newline_idx = strTIUniText.IndexOf(strCarraigeReturnLookup, newline_idx + strCarraigeReturnLookup.Length);
                }

                ushort cConvert = (ushort)strTIUniText[i];

                // Pretty sure these chars are not used by TI we're aware of; also obscure RTF errors
                if(cConvert == '?' || (cConvert >= 127 && cConvert <= 255))
                {
                    // Escape \' for weird high characters
                    sbRTF.Append(@"\'");
                    sbRTF.Append(((int)cConvert).ToString("x"));;
                }
                else if (cConvert > 255)	//Escape \u if the character is assumed to be a unicode character higher than ascii 255.
                {
                    sbRTF.Append(@"\u"); 
                    sbRTF.Append(((int)cConvert).ToString("d"));
                    sbRTF.Append("?");
                }
                else
                {
                    if (strTIUniText[i] == '{' || strTIUniText[i] == '}' || strTIUniText[i] == '\\')
                        sbRTF.Append('\\');
                    sbRTF.Append(strTIUniText[i]);
                }
            }

            sbRTF.Append(footer);
            }
			return sbRTF.ToString();			
		}

		public void PasteText()
		{
			// Determine if clipboard has proper text format and insert it via PasteSpecial.
			// This will avoid any problems with pasting a full RTF with Unicode text, 
			// example where the 'User' and or 'Service' TI font names are in the .RTF header,
			// and causing a font plotting problem.  PasteSpecial(RTF) would cause the RTF to paste
			// and possibly break the text font type.   Paste() function paste text without the header
			// so the LoadFromClipboard checks if it is in Unicode and if it is does a strip/convert to RTF
			// similar to OpenFile.

			IDataObject clipped = Clipboard.GetDataObject();
			// Only text formats are used; an empty clipboard, which gives no data object, and
			// clipboard content with no text are ignored.
			string strClipboardText = null;
			if(clipped == null)
				return;
			else if(clipped.GetDataPresent(DataFormats.UnicodeText)) 
			{
				strClipboardText = (string)clipped.GetData(DataFormats.UnicodeText);
			} 
			else if(clipped.GetDataPresent(DataFormats.Text)) 
			{
				strClipboardText = (string)clipped.GetData(DataFormats.Text);
			}
			else
				return;

			// The clipboard is replaced with RTF from ConvertUnicodeToRTF plus the original text,
			// and the RTF is pasted. The true argument keeps the rebuilt object on the clipboard
			// even after the program exits.
			string strClipRTF = ConvertUnicodeToRTF(strClipboardText);
			DataObject newData = new DataObject();
			newData.SetData (DataFormats.Rtf, strClipRTF);
			newData.SetData (DataFormats.UnicodeText, strClipboardText);

			if(clipped.GetDataPresent(DataFormats.Text))				
				newData.SetData (DataFormats.Text, clipped.GetData(DataFormats.Text));

			Clipboard.SetDataObject(newData, true);
			
			DataFormats.Format rtfFormat = DataFormats.GetFormat(DataFormats.Rtf);
			if (this._txtNoteDescription.CanPaste(rtfFormat))
			{
				//Paste Specific
				UndoManager thisNotesUndoData = ((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData;
				// Undo is recorded from the caret before pasting and the length the paste adds,
				// since Mono leaves the caret inside the pasted text. Example: with the caret at
				// 5, a five-character paste ends at 10, so 5 to 10 is selected to read the pasted
				// text and the caret is put back at 10.
				int currentIncipt = _txtNoteDescription.SelectionStart;
				int intLengthBefore = _txtNoteDescription.TextLength - _txtNoteDescription.SelectionLength;
				this._txtNoteDescription.Paste(rtfFormat); 
				int currentEnd = currentIncipt + _txtNoteDescription.TextLength - intLengthBefore;
				thisNotesUndoData.boolTextUndo = true;
				thisNotesUndoData.ActionTypeText = ActionType.PASTE_TXT;
				thisNotesUndoData.intCursorlocation = currentIncipt;

				this._txtNoteDescription.Select(currentIncipt,currentEnd - currentIncipt);
				thisNotesUndoData.strText = _txtNoteDescription.SelectedText;

				this._txtNoteDescription.SelectionStart = currentEnd;
				this._txtNoteDescription.SelectionLength = 0;
				this._txtNoteDescriptionBackGround.Text = ""; 
			}
		}
	
		/// <summary>
		/// Removes the selected tab when at least two remain and the user confirms. currentAction
		/// is Remove while the tab change handler loads the new selection, so the deleted note's
		/// text is not written into whichever tab shifted into its index. The handler is called
		/// here, since no tab change is raised when the index stays the same.
		/// </summary>
		public void RemoveNote()
		{
			//Check the current idx.
			int idx = this._tbfolioCtrl.SelectedIndex;
			int tabcount = this._tbfolioCtrl.TabCount;
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
			if(tabcount > 1 && ConfirmNoteDeletion())
			{
				currentAction = "Remove";
				this._tbfolioCtrl.TabPages.RemoveAt(idx);
				this._tbfolioCtrl_SelectedIndexChanged_1(this._tbfolioCtrl, EventArgs.Empty);
				currentAction = "";
				this.ReNumberNotes();
			}
		}

		/// <summary>
		/// Skips the question when the main window's boolDELETENote is 0; otherwise the user must
		/// answer Yes.
		/// </summary>
		private bool ConfirmNoteDeletion()
		{
			if(((_frmMainWindow)this.MdiParent).boolDELETENote == 0)
			{
				return true;
			}
			else
			{
				if(MessageBox.Show(this,"Are you sure you want to delete this note and all its contents?", "NoteFolio",MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Titles tabs by position, 1... through n..., replacing whatever titles they were created
		/// with.
		/// </summary>
		public void ReNumberNotes()
		{
			for(int i = 1; i <= this._tbfolioCtrl.TabCount; i++)
			{
				this._tbfolioCtrl.TabPages[i-1].Text = i.ToString()+"...";
			}
		}

		/// <summary>
		/// Takes the dialog's result control whatever the dialog returned, then reloads the editor
		/// from the selected tab and retitles the tabs.
		/// </summary>
		public void ReorderNotes()
		{
			SetCurrentText();
			_frmReorderNotes thisFrm = new _frmReorderNotes(_tbfolioCtrl);
			DialogResult dialogFinalresult = thisFrm.ShowDialog(this);
			this._tbfolioCtrl = (NoteFolioTabCtrl)thisFrm.folioCtrlResult;
			this.ResetDocumentTabCtrl();
		}

		/// <summary>
		/// Opens the replace dialog with the remembered find text, replacement and options, handing
		/// this form to it through Tag.
		/// </summary>
		public void Replacefrm()
		{
			_frmReplaceDlg findDlg = new _frmReplaceDlg(strText,strRepText,boolCaseFlag,boolWordFlag);
			findDlg.Owner = this.MdiParent;
			findDlg.Tag = this;
			findDlg.ShowDialog(this);
		}

		/// <summary>
		/// With text selected, it replaces the selection and records a REPLACE_TXT undo holding the
		/// new text, the old text and the start. With nothing selected it only searches, so that a
		/// second call replaces the hit.
		/// </summary>
		public void ReplaceText(string strFindText, string strReplaceText, bool boolWord, bool boolCase)
		{
			intFindConfirmationDialogCount = 0;
			if(this._txtNoteDescription.SelectedText != "")
			{

				//Prepare undo things...
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.REPLACE_TXT;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = strReplaceText;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strOrigText = _txtNoteDescription.SelectedText;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart;

				//Select the text found and replace it.
				this._txtNoteDescription.SelectedText = strReplaceText;
				strRepText = strReplaceText;
			}
			else
				if(strFindText != "")
				FindTextFunc(strFindText,boolWord,boolCase);
		}

		/// <summary>
		/// Alternates two steps from offset 0: find and select the next hit, then replace the
		/// selection on the following pass, stopping when Find returns -1. The caret ends after
		/// each inserted text, so replacing a with aa never matches its own output again. Every
		/// replacement overwrites the single undo record, so undo reverts only the last one.
		/// </summary>
		public void ReplaceAllText(string strFindText, string strReplaceText, bool boolWord, bool boolCase)
		{
			
			RichTextBoxFinds FindQualifier = RichTextBoxFinds.None;
			if(boolWord == true && boolCase == true)
				FindQualifier = RichTextBoxFinds.MatchCase|RichTextBoxFinds.WholeWord;
			else
				if(boolWord == true && boolCase == false)
				FindQualifier = RichTextBoxFinds.WholeWord;
			else
				if(boolWord == false)
				if(boolCase == true)
					FindQualifier = RichTextBoxFinds.MatchCase;
			
			bool boolEndOfText = true;
			this._txtNoteDescription.Select(0,0);
			while(boolEndOfText)
			{
				if(this._txtNoteDescription.SelectedText != "")
				{
					//Keep track of undo things...
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.REPLACE_TXT;
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = strReplaceText;
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strOrigText = _txtNoteDescription.SelectedText;
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart;
										
					this._txtNoteDescription.SelectedText = strReplaceText;
					strRepText = strReplaceText;
				}
				else
				{
					if(this._txtNoteDescription.SelectedText != "")
						intPos = this._txtNoteDescription.SelectionStart + this._txtNoteDescription.SelectedText.Length;
					else
						intPos = this._txtNoteDescription.SelectionStart;
					
					int idxFound = this._txtNoteDescription.Find(strFindText,intPos,this._txtNoteDescription.Text.Length,FindQualifier);
					
					//Update class data
					strText = strFindText;
					boolCaseFlag = boolCase;
					boolWordFlag = boolWord;
					if(idxFound >=0)
					{
						this._txtNoteDescription.Select(idxFound,strFindText.Length);
						this._txtNoteDescription.HideSelection = false;
					}
					else
						boolEndOfText = false;
				}
			}
		}

		/// <summary>
		/// Loads the selected tab's Tag into the editor through NoteFolioUtils.ConvertUnicodeToRTF
		/// and retitles every tab by position; it follows any swap of the tab strip for a dialog's
		/// result.
		/// </summary>
		public void ResetDocumentTabCtrl()
		{
			this._txtNoteDescription.Rtf = NoteFolioUtils.ConvertUnicodeToRTF((string)this._tbfolioCtrl.TabPages[this._tbfolioCtrl.SelectedIndex].Tag);
			for(int i = 1; i <= _tbfolioCtrl.TabPages.Count; i++)
				this._tbfolioCtrl.TabPages[i-1].Text = i.ToString()+"...";
		}

		/// <summary>
		/// Display name for titles and messages; types without a case of their own get Unknown.
		/// </summary>
		public string StringDocType(DocDataType docType)
		{
			string strRes;

			switch (docType)
			{
				case DocDataType.TI83PAPPVAR:
					strRes = "TI-83 Plus Family/ TI-84 Plus Family";
					break;
				case DocDataType.TI89APPVAR:
					strRes = "TI-89 Family";
					break;
				case DocDataType.TI92PAPPVAR:
					strRes = "TI-92 Plus";
					break;
				case DocDataType.TIVOYAGE200APPVAR:
					strRes = "Voyage 200";
					break;
				case DocDataType.TITEXTFILE:
					strRes = "Plain Text";
					break;
				case DocDataType.TIRICHEDITFILE:
					strRes = "Rich Text";
					break;
				case DocDataType.TIUNKNOWN:
					strRes = "Unknown";
					break;
				default:
					strRes = "Unknown";
					break;
			}
			return strRes;
		}
		
		/// <summary>
		/// Releases the file lock, then saves under the current name and type, or goes to SaveAs
		/// for a new document or an empty name. Returns false when the lock cannot be released.
		/// </summary>
		public bool Save()
		{
			if(UnLockFile())
			{
				if(this._FDformData.boolNewDocumentFlag || this._FDformData.strFolioName.Length == 0)
					return SaveAs();
				else
					return SaveFile(_FDformData.strFolioName, _FDformData.DDTFolioType);
			}
			else
				return false;
		}

		/// <summary>
		/// Writes the document to strFileName as DDTtype after checking the size limit and write
		/// access. The switch follows the current document type: single-note types write the editor
		/// text, and 68K folios join their notes with a separator chosen by the target, a
		/// TI83PAPPVAR target possibly splitting them into one file per note. Except after such a
		/// split, the form adopts the new name and type, moves its FolioList entry, registers group
		/// files and locks the saved file. Every failure shows a message and returns false.
		/// </summary>
		public bool SaveFile(string strFileName, DocDataType DDTtype)
		{
			string aq = null;

			SetCurrentText();
			

			bool boolValidFile =  true;
			long _diffChars;
			int  _numLines;

			// Besides the verdict, ValidateFileSize gives the overflow in characters and lines for
			// the message below.
			boolValidFile= ValidateFileSize
							(
								DDTtype,
								out _diffChars,
								out _numLines
							);

			if (boolValidFile == false)
			{
				string strMsg = "File Size Exceeds by approximately "
					+ _diffChars.ToString()
					+ " characters or "
					+ _numLines.ToString()
					+ " lines for the target device.";
				MessageBox.Show(strMsg,"LormeRio");	
				return false;
			}

			// The lock opened with FileShare.Read would make the exclusive open below fail, so it
			// is released first.
			if(!UnLockFile())
				return false;

			// check if we can access the file to write to it
			try 
			{
				if (File.Exists(strFileName))
				{
					// Opening with FileMode.Open and FileShare.None, then closing at once, tests
					// write access without changing the file.
					File.Open(strFileName,FileMode.Open,FileAccess.ReadWrite,FileShare.None).Close();
				}
			}
			catch (System.Exception) 
			{
				string errMsg = NoteFolioUtils.LoadString("ERR_CANT_ACCESS_FILE");	// "Can't access the file %1.  Folio aborted."
				errMsg = errMsg.Replace("%1", strFileName);
				NoteFolioUtils.ShowErrorMessage(this,null,errMsg);
				return false;
			}

			try
			{
				int currentIdx = this._tbfolioCtrl.TabCount;
				bool boolFlagMultiFiles = false;
				switch(_FDformData.DDTFolioType)
				{
					//Single-note documents: rich text, plain text, Z80 appvar or Word doc
					case DocDataType.TI83PAPPVAR:
					case DocDataType.TITEXTFILE:
					case DocDataType.TIRICHEDITFILE:	
					case DocDataType.TIWORDDOC:
						if(DDTtype == DocDataType.TIRICHEDITFILE)
						{
							// RichTextBox.SaveFile given only a path writes RTF.
							_txtNoteDescription.SaveFile(strFileName);
							_txtNoteDescriptionBackGround.Rtf = this._txtNoteDescription.Rtf;
						}
						else
							if(DDTtype == DocDataType.TITEXTFILE)
						{
							SaveUnicodeFile(this._txtNoteDescription.Text,strFileName);
							_txtNoteDescriptionBackGround.Rtf = this._txtNoteDescription.Rtf;
						}
						else			//Probably a 68k or Z80 appvar.
						{
							NoteFolioUtils.boolIsProcessing = true;
							TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
							NoteFolioUtils.boolIsProcessing = false;
							string lpTempPath_Var = strFileName;
							string strVarName = null;
							object objOutput = null;
							TIDEVICETYPE tiDeviceType = TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN;
							CONVERTDATATYPE ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
						
							//Save the text to the target file first.
							SaveUnicodeFile(this._txtNoteDescription.Text,strFileName);
							_txtNoteDescriptionBackGround.Rtf = this._txtNoteDescription.Rtf;
							
							NoteFolioUtils.boolIsProcessing = true;
							converter.Convert(strFileName,
												null,
												TIDEVICETYPE.A_TIDEVICETYPE_TI89,
												CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
												ref lpTempPath_Var,
												ref strVarName,
												ref objOutput,
												ref tiDeviceType,
												ref ConvertType,
												CONVERTACTION.CONVERTACTION_SAVLOCDES);
							NoteFolioUtils.boolIsProcessing = false;
						}
						break;
					case DocDataType.TI89APPVAR:
					case DocDataType.TI92PAPPVAR:
					case DocDataType.TIVOYAGE200APPVAR:
						//Code to save the information as notes:
						string delimiter1 = "==========(Note Break)==========>>";
						string delimiter2= "-------";
						// The dashed line is the default separator; 68K targets switch to the
						// marker line that Open68KFile splits on.
						string delimiter = delimiter2;
						int intNumNote = this.NoteCount();
						// A single note is copied whole, so no separator is written.
						if(intNumNote == 1)
						{
							//Make note not include break.
							this._txtNoteDescriptionBackGround.Text = "";
							this._txtNoteDescriptionBackGround.Rtf = this._txtNoteDescription.Rtf;							
						}
						else
						{
							//Determine whether the user should be prompted for multiple files and which delimiter to use.
							switch(DDTtype)
							{
								case DocDataType.TI83PAPPVAR:
									_frmMultiNote saveMulti = new _frmMultiNote();
									DialogResult dialogResult = saveMulti.ShowDialog(this);
									// Cancel returns true without writing anything.
									if(dialogResult == DialogResult.Cancel)
										return true;
									else
									{
										boolFlagMultiFiles = saveMulti.boolMultiFile;
										break;
									}
								case DocDataType.TITEXTFILE:
								case DocDataType.TIRICHEDITFILE:  //Also do plain text and rich text.
									delimiter = delimiter2;
									break;
								case DocDataType.TI89APPVAR:
								case DocDataType.TI92PAPPVAR:
								case DocDataType.TIVOYAGE200APPVAR:
									delimiter = delimiter1;
									break;
							}							
							
							//Set the background text to the contents of all notes
							this._txtNoteDescriptionBackGround.Text = "";
							for(int i = 0; i < intNumNote; i++)
							{
								// Notes are added at the hidden box's caret; an empty Tag is
								// written as a single space so it still forms its own segment
								// between separators.
								if((string)this._tbfolioCtrl.TabPages[i].Tag != "") //Added to support deleting text and blank loaded note
									_txtNoteDescriptionBackGround.SelectedRtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i].Tag.ToString());
								else
									_txtNoteDescriptionBackGround.SelectedText = " ";
								_txtNoteDescriptionBackGround.SelectionStart = _txtNoteDescriptionBackGround.TextLength;

								if(i +1 < intNumNote) //last one should not have break.
									_txtNoteDescriptionBackGround.SelectedText = "\n"+delimiter+"\n";
							}					
						}

						// An RTF target moves the joined notes into the editor and saves them as
						// one RTF file.
						if(DDTtype == DocDataType.TIRICHEDITFILE)
						{
							this._txtNoteDescription.Rtf = _txtNoteDescriptionBackGround.Rtf;
							this._txtNoteDescription.SaveFile(strFileName,RichTextBoxStreamType.RichText);
						}
						else
						{
							if(boolFlagMultiFiles == false)  //Single file...
							{
								// Lowercasing first lets the .tmp replacement match whatever case
								// the temp name came with.
								string strTempFileName = System.IO.Path.GetTempFileName();
								strTempFileName = strTempFileName.ToLower();
								strTempFileName = strTempFileName.Replace(".tmp",".txt");


								SaveUnicodeFile(this._txtNoteDescriptionBackGround.Text,strTempFileName);
								TINoteFolioConverterClass singleConvert = new TINoteFolioConverterClass();
								string  lpTempPath_Var = strFileName;
								object objOutput = null;
								TIDEVICETYPE tiDevType = NoteFolioUtils.TIDeviceTypeFromDocType(DDTtype);
								CONVERTDATATYPE uniType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;

								//Split the filename to get the folder and filename
								string strSPath = strFileName.Substring(0,strFileName.LastIndexOf(Path.DirectorySeparatorChar)+1);
								// The file name without folder and last extension becomes the
								// variable name, e.g. notes.89y gives notes.
								string strSName = System.IO.Path.GetFileName(strFileName);
								strSName = strSName.Substring(0,strSName.LastIndexOf("."));

								NoteFolioUtils.boolIsProcessing = true;
								singleConvert.Convert(strTempFileName,					//Temp source text file
									null,									//no source var name
									TIDEVICETYPE.A_TIDEVICETYPE_TI89,					//no TIDeviceType
									CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
								    ref lpTempPath_Var,                      //output file path
									ref strSName,							//output varname gets stripped of any (Note X..). Leave as is to save source file name
								    ref objOutput,						//don't need this
								    ref tiDevType,						//TI-83Plus/TI-92Plus/TI-89 Family
								    ref uniType,						//Output is not used unless first parameter is an arry of byte
								    CONVERTACTION.CONVERTACTION_SAVLOCDES);					//Same as save

								NoteFolioUtils.boolIsProcessing = false;
								//If this is TI-89/TI-92+/VOY200 do nothing to _txtDescText.
								//Otherwise the text shows the combined notes.
								switch(DDTtype)
								{
									case DocDataType.TI83PAPPVAR:
									case DocDataType.TIWORDDOC:
									case DocDataType.TIRICHEDITFILE:
										this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(_txtNoteDescriptionBackGround.Text);
										break;
									case DocDataType.TI89APPVAR:
									case DocDataType.TI92PAPPVAR:
									case DocDataType.TIVOYAGE200APPVAR:
										//Don't Do anything...
										break;
									case DocDataType.TITEXTFILE:
										this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(_txtNoteDescriptionBackGround.Text);										
										break;
								}
								File.Delete(strTempFileName); //Clean up temp file.
							}
							else  //Output each individual note to a file...
							{
								// Writes each note to its own .8xv beside the chosen file, named
								// by the same trimming rule as GenerateString: the base strSName is
								// trimmed and the note's number appended. Example: base Chemistry
								// gives Chemist0.8xv, Chemist1.8xv and, for the eleventh note,
								// Chemis10.8xv; base Bio gives Bio0.8xv, Bio1.8xv.
								string s3 = strFileName.Substring(0,strFileName.LastIndexOf(Path.DirectorySeparatorChar)+1);
								string strSName = System.IO.Path.GetFileName(strFileName);
								strSName = strSName.Substring(0,strSName.LastIndexOf("."));
								for(int i = 0; i < NoteCount(); i++)
								{
									if(i >= 0 && i < 10)
									{
										strSName = strSName.Substring(0,Math.Min(strSName.Length,7));
									}
									else
										if(i > 9 && i < 100)
									{
										strSName = strSName.Substring(0,Math.Min(strSName.Length,6));
									}
									else
										if(i > 99 && i < 1000)
									{
										strSName = strSName.Substring(0,Math.Min(strSName.Length,5));
									}

									string tmpOutFile83v = s3+strSName+i+".8xv";
									string strNoteVarName = strSName + i.ToString();
									string strTempFileName = System.IO.Path.GetTempFileName();
									strTempFileName = strTempFileName.ToLower();
									strTempFileName = strTempFileName.Replace(".tmp",".txt");


									SaveUnicodeFile(this._tbfolioCtrl.TabPages[i].Tag.ToString(),strTempFileName);
									TINoteFolioConverterClass singleConvert = new TINoteFolioConverterClass();
									object objOutput = null;
									TIDEVICETYPE tiDevType = NoteFolioUtils.TIDeviceTypeFromDocType(DDTtype);
									CONVERTDATATYPE uniType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
									NoteFolioUtils.boolIsProcessing = true;
									singleConvert.Convert(strTempFileName,					//Source File Path
										null,										//Source VarName, used only for unknown formats
										TIDEVICETYPE.A_TIDEVICETYPE_TI89,						//no TIDeviceType
										CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
										ref tmpOutFile83v,				//full output file name with extension/destination file path
										ref strNoteVarName,							//output varname gets stripped of any (Note X..). Leave as is to save source file name
										ref objOutput,							//don't need this
										ref tiDevType,							//TI-83Plus/TI-92Plus/TI-89 Family									
										ref uniType,							//Output is not used unless first parameter is an arry of byte
										CONVERTACTION.CONVERTACTION_SAVLOCDES);					//Same as save
									NoteFolioUtils.boolIsProcessing = false;
									File.Delete(strTempFileName); //Clean up temp file.
								}
							}
						}
						break;
				}
				//Update the title bar and FDformData variables.
				if(!boolFlagMultiFiles)
				{
					// Adopting the target type lets SetAttributes and later saves use the new
					// type's layout and rules.
					this._FDformData.DDTFolioType = DDTtype;
					this._FDformData.FTFrmType = FormType.OpenForm;

					// For case file save as in word doc type 
					// for respective attribute setting because saveAs dialog 
					// changes the document type to .txt type only?
					SetAttributes(DDTtype);
						
					this.ReNumberNotes();

					this._FDformData.boolNewDocumentFlag = false;
					this._FDformData.boolModifiedFlag = false;
					if(_FDformData.strFolioName != "")
					{
						_frmMainWindow thisWindow = ((_frmMainWindow)this.MdiParent);
						// Every copy of the old name leaves the main window's open list before the
						// new name is added.
						while(thisWindow.FolioList.Contains(_FDformData.strFolioName))
							thisWindow.FolioList.Remove(_FDformData.strFolioName);
						this.UnLockFile();
					}
				
					this._FDformData.strFolioName = strFileName;
					if(_FDformData.strFolioName != "")
					{
						_frmMainWindow thisWindow = ((_frmMainWindow)this.MdiParent);
						thisWindow.FolioList.Add(_FDformData.strFolioName);
					}
					if(IsGroup)
					{
						TIGroupMgrLib.FileManagerClass fileManager = new TIGroupMgrLib.FileManagerClass();

						string strPath = this.strGroupFilePath;
						fileManager.SplitPath(ref strPath, ref aq);

						fileManager.AddFiles(strPath, strFileName, "");
						this.Text = NoteFolioUtils.CompactPath(this.strGroupFilePath, MAX_DISP_LEN);
					}
					else
					{
						this.Text = NoteFolioUtils.CompactPath(strFileName, MAX_DISP_LEN);
					}			
		
	
					this.Refresh();
				
					// Relocks the saved file so other programs cannot write to it while it stays
					// open here.
					LockFile(strFileName);
				}
				return true;
			}
			catch(System.UnauthorizedAccessException)
			{
				string errMsg = NoteFolioUtils.LoadString("ERR_CANT_ACCESS_FILE");	// "Can't access the file %1.  Folio aborted."
				errMsg = errMsg.Replace("%1", strFileName);
				NoteFolioUtils.ShowErrorMessage(this,null,errMsg);
				return false;
			}
			catch(System.Exception)
			{
                NoteFolioUtils.ShowErrorMessage(this, null, "ERR_SAVE_FILE");
				return false;
			}
		}

		public void SaveUnicodeFile(string strText, string strFileName)
		{
			// Writes with Encoding.Unicode, for which StreamWriter emits a byte order mark first,
			// replacing any existing file.
			System.IO.StreamWriter thisWriter = new StreamWriter(strFileName, false, Encoding.Unicode);
			thisWriter.Write(strText);
			thisWriter.Close();
		}

		public void SetFocusTextControl()
		{
			this._txtNoteDescription.Focus();
		}

		/// <summary>
		/// Maps the device's display name to an appvar type and shows EstimateFileSize's figure for
		/// it; a name that matches nothing gives TIUNKNOWN and an estimate of -1.
		/// </summary>
		public void ShowCurrentSize(string strDevName)
		{
						 
			DocDataType DTYPE = DocDataType.TIUNKNOWN;

			if ( strDevName == "TI-83 Plus / TI-83 Plus Silver Edition" || strDevName == "TI-84 Plus Family")
				DTYPE = DocDataType.TI83PAPPVAR;
			else
				if (strDevName == "TI-89 Family" )
				DTYPE = DocDataType.TI89APPVAR;
			else if (strDevName == "TI-92 Plus" )
				DTYPE = DocDataType.TI92PAPPVAR;
			else if (strDevName == "Voyage 200" ) 
				DTYPE = DocDataType.TIVOYAGE200APPVAR;


			FileSizeDlg sizeDlg = new FileSizeDlg(strDevName,
													this.EstimateFileSize(DTYPE),
													DTYPE);


			sizeDlg.ShowDialog(this);


		}

		/// <summary>
		/// Reads the whole file with the encoding DetectEncoding picks; on any error it shows the
		/// message and returns null.
		/// </summary>
		public string LoadUnicodeFile(string strFileName)
		{
			try
			{
				Encoding myEncoding = this.DetectEncoding(strFileName);
				TextReader thisReader = new StreamReader(strFileName, myEncoding);
				string strBuildFromFile = "";
				strBuildFromFile = thisReader.ReadToEnd();
				thisReader.Close();
				return strBuildFromFile;
			}
			catch(System.Exception exp)
			{
				NoteFolioUtils.ShowErrorMessage(this, null, exp.Message);
				return null;
			}

		}

		/// <summary>
		/// Sends the document to a connected calculator. It takes the device mutex, detects the
		/// calculator, checks support and size for that device, then converts temp Unicode text
		/// files with a send-to-device action. Single-note types go as one variable; folios go as
		/// one joined variable or, on non-68K calculators when the user chooses, one variable per
		/// note. Every exit after the mutex is taken releases it.
		/// </summary>
		public void SendToDevice()
		{
			Cursor.Current = Cursors.WaitCursor;
			
			string delimiter1 = "==========(Note Break)==========>>";
			string delimiter2= "-------";
			string delimiter = delimiter2;
			string strDeviceName = "";

			//Get the contents of the current text to the appropriate tabpage
			SetCurrentText();

			// A busy mutex ends the send at once with an error.
			Boolean acquiredmutex = NoteFolioUtils.LockDeviceMutex();
				if (acquiredmutex == false) {
					NoteFolioUtils.ShowErrorMessage(this, null, "ERR_COM_BUSY");
					return;
				}

			if (acquiredmutex) {
				//Create a calculator interface
				try 
				{ 
					// DetectCalc returns null when no calculator answers; the send then ends after
					// releasing the mutex.
					ILink calcIL = NoteFolioUtils.DetectCalc(this, out strDeviceName);
					if (calcIL == null) {
						if (acquiredmutex)
							NoteFolioUtils.UnlockDeviceMutex();
						return;
					}
					// The detected link is released at once; only the device name is kept for the
					// steps below.
					Marshal.ReleaseComObject(calcIL);
				} 
					//Couldn't find a valid calc handle
				catch 
				{ 
					if (acquiredmutex)
						NoteFolioUtils.UnlockDeviceMutex();
					return; 
				}

				//Verify that we support this type of CALC and check file size
				try 
				{ 
					NoteFolioUtils.VerifySupportedCalc(strDeviceName);
            
					long _diffChars;
					int  _numLines;
					// The device name picks the type whose size limit is checked.
					DocDataType DDTThisType = NoteFolioUtils.GetDocDataType(NoteFolioUtils.GetTIDeviceType(strDeviceName,""));
					if(!ValidateFileSize(DDTThisType,
						out _diffChars,
						out _numLines))
					{
						NoteFolioUtils.ShowErrorMessage(this,null,"ERR_TEXT_BIG");
						if(acquiredmutex)
							NoteFolioUtils.UnlockDeviceMutex();
						return;
					}
				}			
				catch(System.Exception sendException)
				{
					NoteFolioUtils.ShowErrorMessage(this, sendException, null);
					if(acquiredmutex)
						NoteFolioUtils.UnlockDeviceMutex();
					return;
				}

				try
				{
   
					// The normal cursor comes back while the naming dialogs are up.
					Cursor.Current = Cursors.Default; //Update cursor

					string strLocalFile2 = System.IO.Path.GetTempFileName();

					//You can always send to the device if the type it .8xv, and 
					if(this._FDformData.DDTFolioType == DocDataType.TI83PAPPVAR
						|| this._FDformData.DDTFolioType == DocDataType.TITEXTFILE // {Temporary Solution: Send to Device as plain text use 83+}
						|| this._FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE) // {Temporary Solution: Send to Device as plain text use 83+}
					{
						// Single-note types, text and RTF documents included, go as one variable
						// holding the editor text.
						SaveUnicodeFile(this._txtNoteDescription.Text,strLocalFile2);
						TINoteFolioConverterClass converter = new TINoteFolioConverterClass();
						object objOutput = null;
						CONVERTDATATYPE uniType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;

						//Ask for the name of the variable on the device.
						AppVarName dlgResults = new AppVarName(NoteFolioUtils.GenerateDefaultName(this,this._FDformData.DDTFolioType));
						if(dlgResults.ShowDialog(this) == DialogResult.Cancel)
						{
							if(acquiredmutex) {
									NoteFolioUtils.UnlockDeviceMutex();
							}
							return; //Form cancelled
						}
						
						string strAppVarName = dlgResults.strFileName;
						// The extension comes from the detected device, and GetTIDeviceType uses
						// name and extension together to pick the target type.
						string strBayFilename = strAppVarName+"."+NoteFolioUtils.ExtensionFromDocumentType(strDeviceName,DocDataType.TIUNKNOWN);

						TIDEVICETYPE tiDevType = NoteFolioUtils.GetTIDeviceType(strDeviceName, strBayFilename);

						//Send to Device with text;
						CONVERTACTION actType = (CONVERTACTION)((uint)CONVERTACTION.CONVERTACTION_SAVTODEV | GetMemType());							
						NoteFolioUtils.boolIsProcessing = true;
						// The main window is disabled during the transfer and enabled again
						// afterwards, the catch blocks included.
						DisableParent();
						converter.Convert(strLocalFile2,
							null,
							TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,
							CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
							ref strBayFilename,
							ref strAppVarName,
							ref objOutput,
							ref tiDevType, 
							ref uniType,
							actType); 
						EnableParent();
						File.Delete(strLocalFile2);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(converter);	
					}
					else
					{
						//Get the variable name that the user wants to use
						bool boolMultifile = false;
						string strDeviceVarName;
			
						// Only non-68K calculators with several notes may receive one variable per
						// note; 68K calculators and single notes get a single name.
						if(!NoteFolioUtils.IsCalc68K(strDeviceName) && NoteCount() > 1)
						{
							AppVarNameSelect dlgNameSelect;
							
							dlgNameSelect = new AppVarNameSelect(NoteFolioUtils.GenerateDefaultName(this,this._FDformData.DDTFolioType));
							if(dlgNameSelect.ShowDialog(this) == DialogResult.Cancel)
							{
								if(acquiredmutex)
									NoteFolioUtils.UnlockDeviceMutex();
								return;
							}

							strDeviceVarName = dlgNameSelect.strFileName;
							boolMultifile = dlgNameSelect.boolTargetFileMulti;
							Cursor.Current = Cursors.WaitCursor; //Update cursor
						}
						else{
							AppVarName dlgSingleVarName;
							dlgSingleVarName = new AppVarName(NoteFolioUtils.GenerateDefaultName(this,this._FDformData.DDTFolioType));
							if(dlgSingleVarName.ShowDialog(this) == DialogResult.Cancel)
							{
								if(acquiredmutex)
									NoteFolioUtils.UnlockDeviceMutex();
								return;
							}
							strDeviceVarName = dlgSingleVarName.strFileName;
							Cursor.Current = Cursors.WaitCursor; //Update cursor							
						}

						//Get Contents of the file
						if(NoteCount() == 1)
						{
							SaveUnicodeFile(this._txtNoteDescription.Text,strLocalFile2);
						}
						else
						{
							//Wrap them in correct formatting for
							if(NoteFolioUtils.IsCalc68K(strDeviceName))
								delimiter = delimiter1;

							//If !boolMultifile, we need only combine all the note contents from each pge and dump them into ONE tabpage
							if(!boolMultifile)
							{
								//Text to send to device
								string strText = "";
								// Each Tag is reduced to plain text through the hidden box and
								// joined with the chosen separator.
								for(int i = 0; i < NoteCount(); i++)
								{
									_txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i].Tag.ToString());
									strText += this._txtNoteDescriptionBackGround.Text;
									if(i +1 < NoteCount())
										strText += "\n"+delimiter+"\n";
								}
								SaveUnicodeFile(strText,strLocalFile2);
								this._txtNoteDescriptionBackGround.Text = "";
							}
							else
							{
								//Send device index based output to multiple files.
								for(int i = 0; i < NoteCount(); i++)
								{
									// Example: the name Chemistry gives Chemist0, Chemist1 and so
									// on, then Chemis10 for the eleventh note.
									string strSendVar = GenerateString(strDeviceVarName,i);

									string strLocalTemp3 = System.IO.Path.GetTempFileName();
									_txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF((string)this._tbfolioCtrl.TabPages[i].Tag);
									SaveUnicodeFile(this._txtNoteDescriptionBackGround.Text,strLocalTemp3);
									TINoteFolioConverterClass singleConvert = new TINoteFolioConverterClass();
									object objOutput = null;
									TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN;
									CONVERTDATATYPE uniType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
									Cursor.Current = Cursors.WaitCursor;

									string strGetExt = strSendVar+"."+NoteFolioUtils.ExtensionFromDocumentType(strDeviceName,DocDataType.TIUNKNOWN);
									TIDEVICETYPE diffDevType = NoteFolioUtils.GetTIDeviceType(strDeviceName, null);
									NoteFolioUtils.boolIsProcessing = true;
									CONVERTACTION actType = (CONVERTACTION)((uint)CONVERTACTION.CONVERTACTION_SAVTODEV | GetMemType());							
									singleConvert.Convert(strLocalTemp3,					//Temp source text file
										null,							//no source var name
										TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,
										CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
										ref strGetExt,				//full output file name with extension/destination file path
										ref strSendVar,				//output varname gets stripped of any (Note X..). 
										ref objOutput,				//don't need this
										ref diffDevType,			//TI-83Plus/TI-92Plus/TI-89 Family
										ref uniType,				//Output is not used unless first parameter is an arry of byte
										actType);		//Send output to the TI-Device
									EnableParent();
									NoteFolioUtils.boolIsProcessing = false;
									File.Delete(strLocalTemp3);
									System.Runtime.InteropServices.Marshal.ReleaseComObject(singleConvert);
								}
							}
						}

						//Call COM interface to send file to calculator and cleanup temporary file
						if(!boolMultifile)
						{
						
							TINoteFolioConverterClass diffConvert = new TINoteFolioConverterClass();
							object objOutput = null;
							string lpTempPath_Var = null;

							TIDEVICETYPE tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN;
							CONVERTDATATYPE uniType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
							string strppp = strDeviceVarName+"."+NoteFolioUtils.ExtensionFromDocumentType(strDeviceName,DocDataType.TIUNKNOWN);
							Cursor.Current = Cursors.WaitCursor;
							TIDEVICETYPE diffDevType = NoteFolioUtils.GetTIDeviceType(strDeviceName, null);
							NoteFolioUtils.boolIsProcessing = true;
							DisableParent();
							CONVERTACTION actType = (CONVERTACTION)((uint)CONVERTACTION.CONVERTACTION_SAVTODEV | GetMemType());													
							diffConvert.Convert(strLocalFile2,					//Save TemporaryFile path
								null,					//Tempfile name not needed.
								TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,					//No source device needed
								CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,					//save datatype as would be using a converter...				
								ref strppp,							//Send to device Varname.EXT
								ref lpTempPath_Var,							//No source var name
								ref objOutput,						//Not Needed
								ref diffDevType,					//Send to device!
								ref uniType,						//Need to send a string array
								actType);	//Send output to the TI-Device
							EnableParent();
							NoteFolioUtils.boolIsProcessing = false;
							File.Delete(strLocalFile2);
							System.Runtime.InteropServices.Marshal.ReleaseComObject(diffConvert);
						}
					}
					if(acquiredmutex)
						NoteFolioUtils.UnlockDeviceMutex();
				}
				catch(System.IO.FileNotFoundException)
				{
					NoteFolioUtils.ShowErrorMessage(this,null,"ERR_INVALID_NAME");
					if(acquiredmutex)
						NoteFolioUtils.UnlockDeviceMutex();
					this.EnableParent();
				}
				catch(System.Exception)
				{
					NoteFolioUtils.ShowErrorMessage(this,null,"ERR_SEND_TO_DEVICE");
					if(acquiredmutex)
						NoteFolioUtils.UnlockDeviceMutex();
					this.EnableParent();
				}				
			}
		}

		private void EnableParent()
		{
			((_frmMainWindow)this.MdiParent).Enabled = true;
		}

		private void DisableParent()
		{
			((_frmMainWindow)this.MdiParent).Enabled = false;
		}

		/// <summary>
		/// Moves the selected text into a new note: the selection is cut from the current note,
		/// AddNote switches to a new tab, and the editor is set to the selection's text. The tab
		/// change inside AddNote stores the shortened note in its own tab. Nothing happens when no
		/// text is selected.
		/// </summary>
		public void SplitNotes()
		{
			if(this._txtNoteDescription.SelectedText == "")
				return;
			//Get the Rtf of selected text.
			string strOldrtf = _txtNoteDescription.SelectedRtf;
			//Get the text of selected text.
			string strOldtxt = _txtNoteDescription.SelectedText;
			//Remove the text from _txtNoteDescription.
			string remainingText = this._txtNoteDescription.Text;
			// Rebuilding through ConvertUnicodeToRTF drops the formatting of the text that stays.
			remainingText = remainingText.Remove(_txtNoteDescription.SelectionStart,strOldtxt.Length);
			this._txtNoteDescription.Text = remainingText;
			_txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(remainingText);
			//Add a new possibly add note.
			this.AddNote();
			//Paste the selected text into the new note.
			_txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(strOldtxt);
			//Set the selectionchanged flag
			((_frmMainWindow)this.MdiParent).boolSelectionChanged = true;
		}

		public bool TextSelected()
		{
			if(this._txtNoteDescription.SelectedText == "")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Sends the document to classroom calculators through a NavTrans transaction when the main
		/// window reports that component present. Single-note types are converted to a temp .8xv
		/// named after the chosen variable, and folios are joined with the marker line into a .89y.
		/// The XML names the storage from GetMemTypeString plus the device and local file names,
		/// both passed through SecurityElement.Escape so quotes or ampersands cannot break the
		/// attributes. Failures show a message and enable the main window again.
		/// </summary>
		public void SendToClass()
		{
			//Check that nettrans exists.
			if(!((_frmMainWindow)this.MdiParent).boolIfNavTransfer)
				return;

			string delimiter1 = "==========(Note Break)==========>>";
			string delimiter2= "-------";
			string delimiter = delimiter2;
			SetCurrentText();
			try
			{ 
				//Generate a temporary file in current user's temp directory
				string strLocalFile_Raw = System.IO.Path.GetTempFileName();
				TINoteFolioConverterClass converter;
				object objOutput;
				TIDEVICETYPE tiDevType;
				CONVERTDATATYPE ConvertType;
				string strBayFilename;
				AppVarName dlgResults;
				string strAppVarName;
				NavTrans transfer;
				string strCmdLine;
				string strOut;
				AppVarName dlgGetVarName;
				string strSendVar;
				int i;

				//You can always send to the device if the type it .8xv, and 
				if(this._FDformData.DDTFolioType == DocDataType.TI83PAPPVAR
					|| this._FDformData.DDTFolioType == DocDataType.TITEXTFILE // {Temporary Solution: Send to Device as plain text use 83+}
					|| this._FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE) // {Temporary Solution: Send to Device as plain text use 83+}
				{
					// Lowercasing first lets the .tmp replacement match whatever case the temp
					// name came with.
					strLocalFile_Raw = strLocalFile_Raw.ToLower();
					strLocalFile_Raw = strLocalFile_Raw.Replace(".tmp",".8xv");
					SaveUnicodeFile(this._txtNoteDescription.Text,strLocalFile_Raw);

					NoteFolioUtils.boolIsProcessing = true;
					converter = new TINoteFolioConverterClass();
					NoteFolioUtils.boolIsProcessing = false;
					objOutput = null;
					tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN;
					ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
					
					//Get the variable name that the user wants to use
					//Cause of bug when destination and source files are the same can't read the file

					dlgResults = new AppVarName(NoteFolioUtils.GenerateDefaultName(this,this._FDformData.DDTFolioType));
					if(dlgResults.ShowDialog(this) == DialogResult.Cancel)
						return;
					
					strAppVarName = dlgResults.strFileName;
					// The converted variable goes to the temp folder under the chosen variable
					// name.
					strBayFilename = System.IO.Path.GetTempPath()+strAppVarName+".8xv";

					converter.Convert(strLocalFile_Raw,										//Temp source text file
										null,								//no source var name
										TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,												//no TIDeviceType
										CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
										ref strBayFilename,									//destination file path
										ref strAppVarName,									//target var name always removed (NOTE XX..) from output
										ref objOutput,									//Not Needed in this case
										ref tiDevType,									
										ref ConvertType,									
										CONVERTACTION.CONVERTACTION_SAVLOCDES);	//SAVE TO REPRESENTATION

					transfer = new NavTransClass();
					strOut = null;

					//Get Cmd lines for NavTransfer					
					strCmdLine = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>";
					strCmdLine += "<Transaction>";
					strCmdLine += "<Send>";
					strCmdLine += "<File DeviceStorageType=\"" + GetMemTypeString() + "\" DeviceFileName=\"" + System.Security.SecurityElement.Escape(strAppVarName) + "\" LocalFileName=\"" + System.Security.SecurityElement.Escape(strBayFilename) + "\"/>";
					strCmdLine += "</Send>";
					strCmdLine += "</Transaction>";
				

					this.DisableParent();
					transfer.StartTransaction(strCmdLine,ref strOut);
					this.EnableParent();
					File.Delete(strLocalFile_Raw);
					File.Delete(strBayFilename);
				
				}
				else
				{
					dlgGetVarName = new AppVarName(NoteFolioUtils.GenerateDefaultName(this,this._FDformData.DDTFolioType));
					if(dlgGetVarName.ShowDialog(this) == DialogResult.Cancel)
						return;					
					
					strSendVar = dlgGetVarName.strFileName;
					strLocalFile_Raw = strLocalFile_Raw.ToLower();
					strLocalFile_Raw = strLocalFile_Raw.Replace(".tmp",".89y");

					// One note goes as the editor text; several are joined with the marker line
					// between them.
					if(this.NoteCount() == 1)
						SaveUnicodeFile(this._txtNoteDescription.Text,strLocalFile_Raw);
					else
					{
						delimiter = delimiter1;
						//Write all notes to a temporary text file to send to the device.
						string strText = "";
						for(i = 0; i < NoteCount(); i++)
						{
							_txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i].Tag.ToString());
							strText += this._txtNoteDescriptionBackGround.Text;
							if(i +1 < NoteCount())
								strText += "\n"+delimiter+"\n";
						}
						SaveUnicodeFile(strText, strLocalFile_Raw);
						this._txtNoteDescriptionBackGround.Text = "";			
					}

					//Call COM interface to send file to calculator and cleanup temporary file
					converter = new TINoteFolioConverterClass();
					objOutput = null;
					tiDevType = TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN; //The file is actually tokenized no need to set tidevice is unneeded since it can be 83p/89titanium etc.
					ConvertType = CONVERTDATATYPE.CONVERTDATATYPE_UNDEFINED;
					// The output file takes the variable name with a .89y extension in the temp
					// folder.
					string strS3 = System.IO.Path.GetTempPath()+strSendVar+".89y";
					NoteFolioUtils.boolIsProcessing = true;
					converter.Convert(strLocalFile_Raw,						//SaveLocDes, datatype must match the source file being used (Unicode in this case)
						null,
						TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN,
						CONVERTDATATYPE.CONVERTDATATYPE_UNICODE,
						ref strS3,
						ref strSendVar,
						ref objOutput,
						ref tiDevType,
						ref ConvertType,
						CONVERTACTION.CONVERTACTION_SAVLOCDES);
					NoteFolioUtils.boolIsProcessing = false;


					strOut = null;
					transfer = new NavTransClass();

					strCmdLine = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>";
					strCmdLine += "<Transaction>";
					strCmdLine += "<Send>";
					strCmdLine += "<File DeviceStorageType=\"" + GetMemTypeString() + "\" DeviceFileName=\"" + System.Security.SecurityElement.Escape(strSendVar) + "\" LocalFileName=\"" + System.Security.SecurityElement.Escape(strS3) + "\"/>";
					strCmdLine += "</Send>";
					strCmdLine += "</Transaction>";

					this.DisableParent();
					transfer.StartTransaction(strCmdLine,ref strOut);
					this.EnableParent();
					File.Delete(strS3);
					File.Delete(strLocalFile_Raw);
				}
			}
			catch
			{
				NoteFolioUtils.ShowErrorMessage(this,null,"ERR_SEND_TO_CLASS");
				this.EnableParent();
			}															  				
		}

		/// <summary>
		/// Lays the form out for a type. Text, RTF and Word documents hide the tabs and allow one
		/// note with a maximum size of -1; TI83PAPPVAR hides them and allows one note; the 68K
		/// appvars show them and allow 1000 notes. For new forms it also sets a title such as
		/// File2-Plain Text, which CommonName later cuts at the first dash, and resets the name.
		/// </summary>
		private void SetAttributes(DocDataType docType)
		{
			if(
				docType == DocDataType.TIRICHEDITFILE 
				|| docType == DocDataType.TITEXTFILE 
				|| docType == DocDataType.TIWORDDOC)
			{
				this._tbfolioCtrl.Visible = false;
				this._txtNoteDescription.Dock = DockStyle.Fill;
				this._FDformData.intMaxSize = -1;
				this._FDformData.intMaxNotes = 1;
				if(this._FDformData.FTFrmType == FormType.NewForm)
				{
					this.Text="File"+this._FDformData.intFrmCount.ToString()+"-"+StringDocType(docType);
					this._FDformData.strFolioName=" ";
				}
			}
			else
			if(docType == DocDataType.TI83PAPPVAR)
			{
				this._tbfolioCtrl.Visible = false;
				this._FDformData.intMaxSize = 1;
				this._FDformData.intMaxNotes = 1;
				if(this._FDformData.FTFrmType == FormType.NewForm)
				{
					this.Text="Untitled"+this._FDformData.intFrmCount.ToString()+"-"+StringDocType(docType);
					this._FDformData.strFolioName="";
				}
			}
			else  //approx 65Kb for 68k stuff
			{
				this._tbfolioCtrl.Visible = true;
				this._FDformData.intMaxSize = 1000;  
				this._FDformData.intMaxNotes = 1000;
			
				if(this._FDformData.FTFrmType == FormType.NewForm)
				{
					this.Text="Untitled"+this._FDformData.intFrmCount.ToString()+"-"+StringDocType(docType);
					this._FDformData.strFolioName="";
				}
			
			}
		}

		/// <summary>
		/// For 68K folios, stores the editor's plain text in the selected tab's Tag; callers run it
		/// before reading every Tag so the visible note is current. Formatting is not kept in this
		/// copy.
		/// </summary>
		public void SetCurrentText()
		{
			if(this.IsFolio68K())
				this._tbfolioCtrl.TabPages[this._tbfolioCtrl.SelectedIndex].Tag = this._txtNoteDescription.Text;
		}

		public void SelectAll()
		{
			this._txtNoteDescription.SelectAll();
		}

		/// <summary>
		/// Configures and runs the spelling engine's dialog on the editor. It prepares a per-user
		/// folder with empty user and correction lexicons, points the engine at those and at the
		/// shared main lexicons, and sets file lists only when the engine reports none. Setup
		/// errors are ignored so the check still runs. Afterwards the tab's undo and the control's
		/// own undo are cleared, because the dialog edits the text directly and recorded offsets
		/// would no longer match.
		/// </summary>
		public void SpellCheck()
		{
			string classname = "9999999999999999999999999999999999999999999999999999998888888888888888888888";
			_frmFolio.GetClassName(this.Handle.ToInt32(),classname, 100);
			// The value is written only when this key already exists, since OpenSubKey returns
			// null otherwise.
			Microsoft.Win32.RegistryKey who = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Wintertree\\SSCE\\", true);
			if (who != null) {
				who.SetValue(classname, "RichEdit20A");
				who.Close();
			}

			string cmdLine = System.Windows.Forms.Application.StartupPath+@"\Spellcheckhelp.hlp";
			SpellChecker spellx = new SpellCheckerClass();

			string corQuittingFileLocation = null;
			try
			{	
				IPrefer prefObj = new PreferClass();
				prefObj.get_UserdataPath(ref corQuittingFileLocation);
				corQuittingFileLocation += @"NoteFolio\Spellex\";
				
				if (!Directory.Exists(corQuittingFileLocation))
				{
					Directory.CreateDirectory(corQuittingFileLocation);
				}
				string corrFileName = corQuittingFileLocation + "correct.tlx";
				string userFileName = corQuittingFileLocation + "userdic.tlx";

				// Creating empty files makes sure both user lexicons listed below exist.
				if (!File.Exists(corrFileName))
				{
					File.Create(corrFileName).Close();
				}

				if (!File.Exists(userFileName))
				{
					File.Create(userFileName).Close();
				}

				if(corQuittingFileLocation != "")
				{
					string strProgram = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
					string mainPathLocation = strProgram + @"\Spellex\Spelling\";

					string userLexFiles = "userdic.tlx,correct.tlx";
					string mainLexFiles = "ssceam.tlx,ssceam2.clx,accent.tlx,sscebr.tlx,sscebr2.clx";

					object mainLexFilesVal = null;

					spellx.SetKey(SPELLCHECKER_LICENSE_KEY);
					spellx.SetMainLexPath(mainPathLocation);
					spellx.GetMainLexFiles(ref mainLexFilesVal);
					if((string)mainLexFilesVal == "")
						spellx.SetMainLexFiles(mainLexFiles);
					spellx.SetUserLexPath(corQuittingFileLocation);
					object userLexFilesVal = null;
					spellx.GetUserLexFiles(ref userLexFilesVal);
					if((string)userLexFilesVal == "")
						spellx.SetUserLexFiles(userLexFiles);
					if (cmdLine != "")
						spellx.SetHelpFile(cmdLine);
				}
			}
			catch
			{}


			// A negative return code skips the completion message.
			short returnCode = spellx.CheckCtrlDlg(this.Handle.ToInt32(),this._txtNoteDescription.Handle.ToInt32(), 0);
			if(returnCode < 0)
			{
				//Not processed for whatever reason.
			}
			else
			{
				NoteFolioUtils.ShowErrorMessage(this, null, "MESS_SPELL_CHECK_COMPLETE");
			}
			//subsequent undo does not work properly
			((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = false;
			this._txtNoteDescription.ClearUndo();
			System.Runtime.InteropServices.Marshal.ReleaseComObject(spellx);

		}

		/// <summary>
		/// Reverts the current tab's one recorded edit and clears the record, so a second undo does
		/// nothing. Cuts and deletes reinsert strText at intCursorlocation, pastes remove
		/// strText.Length characters there, and replacements remove the new text and insert
		/// strOrigText. Example: hello world with lo cut at 3 reads hel world, and undo inserts lo
		/// at 3. The editor is rebuilt through ConvertUnicodeToRTF, which drops formatting, and any
		/// exception is swallowed.
		/// </summary>
		public void UndoLastAction()
		{
			try
			{
				UndoManager thisNotesUndoData = ((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData;
				if(thisNotesUndoData.boolTextUndo == true)
				{
					switch(thisNotesUndoData.ActionTypeText)
					{
						case ActionType.CUT_DELETE_TXT:
							this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text.Insert(thisNotesUndoData.intCursorlocation,thisNotesUndoData.strText));
							this._txtNoteDescription.SelectionStart = thisNotesUndoData.intCursorlocation;
							thisNotesUndoData.strText = "";
							thisNotesUndoData.intCursorlocation = 0;
							thisNotesUndoData.boolTextUndo = false;
							thisNotesUndoData.ActionTypeText = ActionType.ACTION_UNKWN;
							this._txtNoteDescription.Focus();
							break;
						case ActionType.INSERT_TXT:
							break;
						case ActionType.PASTE_TXT:
							this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text.Remove(thisNotesUndoData.intCursorlocation,thisNotesUndoData.strText.Length));
							this._txtNoteDescription.SelectionStart = thisNotesUndoData.intCursorlocation;
							thisNotesUndoData.strText = "";
							thisNotesUndoData.intCursorlocation = 0;
							thisNotesUndoData.boolTextUndo = false;
							thisNotesUndoData.ActionTypeText = ActionType.ACTION_UNKWN;
							this._txtNoteDescription.Focus();
							break;
						case ActionType.REPLACE_TXT:

							this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text.Remove(thisNotesUndoData.intCursorlocation,thisNotesUndoData.strText.Length));
							this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(this._txtNoteDescription.Text.Insert(thisNotesUndoData.intCursorlocation,thisNotesUndoData.strOrigText));
							this._txtNoteDescription.SelectionStart = thisNotesUndoData.intCursorlocation;
							thisNotesUndoData.strText = "";
							thisNotesUndoData.intCursorlocation = 0;
							thisNotesUndoData.boolTextUndo = false;
							thisNotesUndoData.ActionTypeText = ActionType.ACTION_UNKWN;
							this._txtNoteDescription.Focus();
							break;			
					}
				}
				else
					if(this.UndoData.boolTabUndo == true)
				{
				}
			}
			catch{};
		}

		/// <summary>
		/// True when the selected tab has a pending text undo; false also whenever reading it
		/// throws.
		/// </summary>
		public bool UndoPossible()
		{
			try
			{
				if(((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo == true)
					return true;
				else
					return false;
			}
			catch
			{return false;}
		}

		/// <summary>
		/// Closes the lock stream if one is open. Returns true also when nothing was locked, and
		/// false only if closing throws.
		/// </summary>
		public bool UnLockFile()
		{
			try
			{
				if (boolLockStatus == true)
				{
					this.fsLock.Close();
					boolLockStatus = false;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool ValidateVarName(string strName, DocDataType strDeviceType)
		{
			if (strName == "fool")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Compares EstimateFileSize with a fixed limit per target: 20480 for TI83PAPPVAR and 65500
		/// for the 68K types. An estimate of 0 passes, -1 fails with both outputs 0, and an
		/// estimate at or above the limit fails with the overflow and a line count of overflow /
		/// 150, integer division, plus one. Example: 21000 against 20480 gives 520 characters and
		/// 520 / 150 + 1 = 4 lines.
		/// </summary>
		public bool ValidateFileSize(DocDataType DDTTargetFileType, out long longDifference, out int intNumLines)
		{	
			long _devsize = this.EstimateFileSize(DDTTargetFileType);

			long _calcsize = 0;
			intNumLines = 0;
			longDifference = 0;
			int charsPerLine = 150;
			_calcsize = 0;


			if (_devsize == 0)
				return true; //file size for file type is zero
			else
				if (_devsize == -1)
			{
				//unknown target type
				return false;
			}
			else
			{
				switch (DDTTargetFileType)
				{
					case DocDataType.TI83PAPPVAR:
						_calcsize = 20480;
						break;
					case DocDataType.TI89APPVAR:
					case DocDataType.TI92PAPPVAR:
					case DocDataType.TIVOYAGE200APPVAR:
                        _calcsize = 65500;   
						break;
				}

				if (_devsize >= _calcsize)
				{
					longDifference = _devsize - _calcsize;
					intNumLines = (int)(longDifference / charsPerLine) +1;
					return false;
				}
				else return true;
			}

		}
		#region ControlEvents
		private void _tbfolioCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.AddNote();
		}

		/// <summary>
		/// Reads the file named in _FDformData according to its type, or adds the first tab for a
		/// new form and marks it new so Save goes to SaveAs. After an open, modified is cleared
		/// because loading fired TextChanged, unless the file came from the device, and the file
		/// is locked. Errors are shown instead of thrown.
		/// </summary>
		private void _frmFolio_Load(object sender, System.EventArgs e)
		{
			try
			{
				this._txtNoteDescription.WordWrap = true;
				if(_FDformData.FTFrmType == FormType.OpenForm)
				{
					if(_FDformData.DDTFolioType == DocDataType.TITEXTFILE)
					{
						this._txtNoteDescription.Text = "Opening File";
						// Plain text is decoded by LoadUnicodeFile and wrapped as RTF, while RTF
						// files load directly in the next branch.
						this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(LoadUnicodeFile(_FDformData.strFolioName));					
						this.Text = NoteFolioUtils.CompactPath(_FDformData.strFolioName, MAX_DISP_LEN);
						CreatePlaceHolder();
					}
					else
						if(_FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE)
					{
						this._txtNoteDescription.Text = "Opening File";
						this._txtNoteDescription.LoadFile(_FDformData.strFolioName);
						this.Text = NoteFolioUtils.CompactPath(_FDformData.strFolioName, MAX_DISP_LEN);
						CreatePlaceHolder();
					}
					else
						if(_FDformData.DDTFolioType == DocDataType.TIWORDDOC)
					{
						this.OpenWordDoc();
						CreatePlaceHolder();
					}
					else
						if(_FDformData.DDTFolioType == DocDataType.TI83PAPPVAR)
					{
						this.OpenZ80File();
					}
					else
						if(_FDformData.DDTFolioType == DocDataType.TI89APPVAR
						|| _FDformData.DDTFolioType == DocDataType.TI92PAPPVAR
						|| _FDformData.DDTFolioType == DocDataType.TIVOYAGE200APPVAR)
					{
						this.Open68KFile();
					}
					//Reset modifier data; a file taken from the device stays a new, modified document.
					_FDformData.boolModifiedFlag = _FDformData.boolNewDocumentFlag;
					LockFile(_FDformData.strFolioName);
				}
				else
					if(_FDformData.FTFrmType == FormType.NewForm)
				{
					this.idxNoteCount++;
					NoteFolioTabPage thisNote = new NoteFolioTabPage(this.idxNoteCount.ToString()+"...");
					this._tbfolioCtrl.TabPages.Add(thisNote);
					_FDformData.boolNewDocumentFlag = true;
				}
				((_frmMainWindow)this.MdiParent).boolStateChanged = true;
				((_frmMainWindow)this.MdiParent).boolSelectionChanged = true;
			}
			catch(System.Exception exp)
			{
				NoteFolioUtils.ShowErrorMessage(this, null, exp.Message);
			}
		}

		private void _mnuClose_Click(object sender, System.EventArgs e)
		{
			//Close the form, prompt user if it should be saved.
			this.Close();
		}
		private void _tbfolioCtrl_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			//idxLastIndex is the last selected index whose text is stored into the .Tag of the ex-note.
			string strLoadRtf = null;
			if(this.currentAction != "Remove")
			{
				int currentSelected = 0;
				try
				{	
					// Returning here still runs the finally block, which loads the selected tab
					// and sets idxLastIndex to currentSelected, still 0.
					if(this.idxLastIndex == this._tbfolioCtrl.TabCount)
						return;
					// The editor's text goes back into the tab being left before the new tab's Tag
					// replaces it.
					this._tbfolioCtrl.TabPages[idxLastIndex].Tag = this._txtNoteDescription.Text;
					currentSelected = this._tbfolioCtrl.SelectedIndex;
					strLoadRtf = this._tbfolioCtrl.SelectedTab.Tag.ToString();
				}
				finally
				{
					// Tags may hold RTF or plain text, so each passes through a converter before
					// it is loaded.
					this._txtNoteDescription.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.SelectedTab.Tag.ToString());
					this.idxLastIndex = currentSelected;

				}
			}
			else
			{
				// After a removal the old index no longer names the edited note, so nothing is
				// saved; the new selection is loaded and tracked.
				try
				{
					strLoadRtf = this._tbfolioCtrl.SelectedTab.Tag.ToString();
				}
				finally
				{
					this._txtNoteDescription.Rtf = this.ConvertUnicodeToRTF(strLoadRtf);
					this.idxLastIndex = this._tbfolioCtrl.SelectedIndex;
				}
			}			

			this._txtNoteDescription.Focus();
		}

		private void _tbfolioCtrl_Click(object sender, System.EventArgs e)
		{}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			//Remove the current note.
			this.RemoveNote();
		}

		private void _tbfolioCtrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click opens the note menu at the pointer, with Remove Note disabled when
			// fewer than two notes exist; ToString compares the MouseButtons name.
			if(e.Button.ToString() == "Right")
			{
				System.Drawing.Point _viewMnuPoint = new Point(e.X,e.Y);
				if(this.NoteCount() < 2)
					this._cntxtMnu.MenuItems[1].Enabled = false;
				else
					this._cntxtMnu.MenuItems[1].Enabled = true;
				this._cntxtMnu.Show(this,_viewMnuPoint);


			}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			this.SendToDevice();
		}

		private void _frmFolio_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{}

		private void _frmFolio_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Allows the drop unless some dropped name lacks .txt; data that is not a file list
			// keeps the All effect.
			e.Effect = DragDropEffects.All;			
			if ( e.Data.GetDataPresent(DataFormats.FileDrop, false) == true )
			{
				string[] s = (string[])e.Data.GetData(DataFormats.FileDrop);	
				foreach(string name in s)
				{
					if ( name.IndexOf(".txt",0,name.Length) < 0 )
					{
						e.Effect = DragDropEffects.None;	
					}
				}
			}
		}

		/// <summary>
		/// Offers to save a modified document. Cancel stops this close and sets the main window's
		/// boolCancelAll, and a failed save also stops it. When the close goes ahead, the name
		/// leaves FolioList and the file lock is released.
		/// </summary>
		private void _frmFolio_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
			if(this._FDformData.boolModifiedFlag)
			{
				DialogResult result = MessageBox.Show(this,"Save Changes to "+ CommonName(this.Text)+"?","TI NoteFolio Creator",MessageBoxButtons.YesNoCancel);
				if(result == DialogResult.Cancel)
				{
					e.Cancel = true;
					((_frmMainWindow)this.MdiParent).boolCancelAll = true;
				}
				else
					if(result == DialogResult.Yes)
				{
					if(!this.Save())
						e.Cancel = true;
				}
			}
			if(!e.Cancel)
			{
				_frmMainWindow thisWindow = ((_frmMainWindow)this.MdiParent);
				while(thisWindow.FolioList.Contains(_FDformData.strFolioName))
					thisWindow.FolioList.Remove(_FDformData.strFolioName);
				//Release the file lock
				if (boolLockStatus == true)
					this.fsLock.Close();
			}

		}

		/// <summary>
		/// Returns the title up to its first dash, or all of it when there is none. Example:
		/// File2-Plain Text gives File2.
		/// </summary>
		private string CommonName(string strFullTitle)
		{
			string retVal = "";
			char[] strChars = strFullTitle.ToCharArray();
			int idx = 0;
			while(strChars[idx] != '-' && idx < strFullTitle.Length)
			{
				retVal += strChars[idx];
				idx++;
				if (idx == strFullTitle.Length)
				{
					//handle exit for malformed text
					return retVal;
				}
			}
			return retVal;
		}

		private void _txtNoteDescription_TextChanged(object sender, System.EventArgs e)
		{
			// Any change, loads done by code included, marks the document modified; the loaders
			// clear the flag again afterwards.
			this._FDformData.boolModifiedFlag = true;
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			this.SendToClass();
		}

		private void _frmFolio_Move(object sender, System.EventArgs e)
		{}

		private void _mnuPreviousNote_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			
		}

		private void _mnuPreviousNote_Popup(object sender, System.EventArgs e)
		{}


		private void _mnuNewNote_Click(object sender, System.EventArgs e)
		{
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
			this.AddNote();
		}

		

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Builds strPrintText, joining 68K notes with the marker line, and prints it through the
		/// print dialog with page ranges, selection and printing to file turned off. Single-note
		/// types, and folios with one note, print the editor text.
		/// </summary>
		public void PrintDocument()
		{
			_prntDlg.Document=this._printDocument;

			SetCurrentText();
			if(this._FDformData.DDTFolioType == DocDataType.TI83PAPPVAR
				|| this._FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE
				|| this._FDformData.DDTFolioType == DocDataType.TITEXTFILE)
				strPrintText = this._txtNoteDescription.Text;
			else
			{
				string strNoteBreak = "==========(Note Break)==========>>";
				int intNumNote = this.NoteCount();
				if(intNumNote == 1)
				{
					//Make note not include break.
					strPrintText = this._txtNoteDescription.Text;
				}
				else
				{
					strPrintText = "";
					for(int i = 0; i < intNumNote; i++)
					{
						this._txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i].Tag.ToString());
						strPrintText += this._txtNoteDescriptionBackGround.Text;
						if(i +1 < intNumNote) //last one should not have break.
							strPrintText += "\n"+strNoteBreak+"\n";
					}					
				}
			}

			myReader = new StringReader(strPrintText);
			_prntDlg.AllowPrintToFile = false;
			_prntDlg.AllowSelection   = false;
			_prntDlg.AllowSomePages   = false;
			// The print dialog's OK leaves a print controller of its own on the document, which
			// would send a later preview to the printer; the one before is put back.
			System.Drawing.Printing.PrintController printController = this._printDocument.PrintController;
			if (_prntDlg.ShowDialog() == DialogResult.OK)
			{
				_printDocument.PrinterSettings = _prntDlg.PrinterSettings;
				_printDocument.Print();
			}
			this._printDocument.PrintController = printController;
		}

		/// <summary>
		/// Prints as much of strPrintText as fits and keeps the rest for the next page.
		/// MeasureString against the margin area less one line height gives the characters that
		/// fit; that prefix is drawn into the full margin area with word trimming and then removed.
		/// Example: 5000 characters of which 1800 fit draw 1800 now, leave 3200 and set
		/// HasMorePages.
		/// </summary>
		private void _printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Font printFont = this._txtNoteDescription.Font;
			Brush printBrush = new SolidBrush(Color.Black);
			StringFormat printFormat = new StringFormat();
			printFormat.Trimming = StringTrimming.Word;
			string strPageText = null;

			//Area of the page the text is drawn into, and the area used to measure how much fits.
			//The margins come in hundredths of an inch; the page is drawn in points, 72 to the inch,
			//as Mono's printer pages draw whatever unit they are given.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			RectangleF pageArea = new RectangleF(e.MarginBounds.Left * 0.72f, e.MarginBounds.Top * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
			SizeF measureArea = new SizeF(pageArea.Width, pageArea.Height - printFont.GetHeight(e.Graphics));
			// These starting values are replaced by MeasureString's out values.
			int intLinesFilled = (int)(e.MarginBounds.Height / printFont.GetHeight(e.Graphics));
			int intCharsFitted = (int)(e.MarginBounds.Width / printFont.SizeInPoints);

			e.Graphics.MeasureString(strPrintText, printFont, measureArea, printFormat, out intCharsFitted, out intLinesFilled);
			strPageText = strPrintText.Substring(0, intCharsFitted);
			e.Graphics.DrawString(strPageText, printFont, printBrush, pageArea, printFormat);

			//Keep the rest of the text for the next page.
			if(strPrintText.Length > intCharsFitted)
			{
				strPrintText = strPrintText.Substring(intCharsFitted);
				e.HasMorePages = true;
			}
			else
				e.HasMorePages = false;
		}

		/// <summary>
		/// Builds strPrintText as PrintDocument does and shows it in a new preview dialog; this
		/// local hides the designer's _prntPreviewCtrl field.
		/// </summary>
		public void PrintPreview()
		{
	

			SetCurrentText();
			// Create and setup a PrintPreviewDialog.
			PrintPreviewDialog _prntPreviewCtrl = new PrintPreviewDialog();
			_prntPreviewCtrl.Document=this._printDocument;

			if(this._FDformData.DDTFolioType == DocDataType.TI83PAPPVAR
				|| this._FDformData.DDTFolioType == DocDataType.TIRICHEDITFILE
				|| this._FDformData.DDTFolioType == DocDataType.TITEXTFILE)
				strPrintText = this._txtNoteDescription.Text;
			else
			{
				string strNoteBreak = "==========(Note Break)==========>>";
				int intNumNote = this.NoteCount();
				if(intNumNote == 1)
				{
					//Make note not include break.
					strPrintText = this._txtNoteDescription.Text;
				}
				else
				{
					strPrintText = "";
					for(int i = 0; i < intNumNote; i++)
					{
						this._txtNoteDescriptionBackGround.Rtf = NoteFolioUtils.ConvertUnicodeToRTF(this._tbfolioCtrl.TabPages[i].Tag.ToString());
						strPrintText += this._txtNoteDescriptionBackGround.Text;
						if(i +1 < intNumNote) //last one should not have break.
							strPrintText += "\n"+strNoteBreak+"\n";
					}					
				}
			}
			myReader = new StringReader(strPrintText);

			// The preview leaves its own print controller on the document, which would keep
			// Print from reaching the printer; the one before is put back.
			System.Drawing.Printing.PrintController printController = this._printDocument.PrintController;
			_prntPreviewCtrl.ShowDialog();
			this._printDocument.PrintController = printController;
		}
		
		private void menuItem12_Click_1(object sender, System.EventArgs e)
		{
			_printSetupDlg.ShowDialog(this);
		}

		private void _txtNoteDescription_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click opens the edit menu with items enabled by state: Cut, Copy and Clear
			// need a selection, Undo a pending record, Paste any text on the clipboard. Indexes 0,
			// 2, 3, 4 and 5 follow the order the items were added in InitializeComponent.
			if(e.Button.ToString() == "Right")
			{
				Point _viewMnuPoint = new Point(e.X,e.Y);
				if(!IsTextSelected())
				{
					_cntxtMnuEdit.MenuItems[2].Enabled = false;
					_cntxtMnuEdit.MenuItems[3].Enabled = false;
					_cntxtMnuEdit.MenuItems[5].Enabled = false;
				}
				else
				{
					_cntxtMnuEdit.MenuItems[2].Enabled = true;
					_cntxtMnuEdit.MenuItems[3].Enabled = true;
					_cntxtMnuEdit.MenuItems[5].Enabled = true;
				}

				if(!((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo)
					_cntxtMnuEdit.MenuItems[0].Enabled = false;
				else
					_cntxtMnuEdit.MenuItems[0].Enabled = true;

				// An empty clipboard gives no data object at all.
				IDataObject clipped = Clipboard.GetDataObject();
				string strClipboardText = clipped == null ? null : (string)clipped.GetData(DataFormats.Text, true);
				if(strClipboardText == null)
					_cntxtMnuEdit.MenuItems[4].Enabled = false;
				else
					_cntxtMnuEdit.MenuItems[4].Enabled = true;

				this._cntxtMnuEdit.Show(this,_viewMnuPoint);


			}		
		}

		private void _mnuUndo_Click(object sender, System.EventArgs e)
		{
			UndoLastAction();
		}

		private void _mnuCut_Click(object sender, System.EventArgs e)
		{
			CutText();
		}

		private void _mnuCopy_Click(object sender, System.EventArgs e)
		{
			CopyText();
		}

		private void _mnuPaste_Click(object sender, System.EventArgs e)
		{
			PasteText();
		}

		private void _mnuClear_Click(object sender, System.EventArgs e)
		{
			ClearText();
		}

		private void _mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			SelectAll();
		}

		/// <summary>
		/// Closes every MDI child of the main window; each form's Closing handler may prompt or
		/// cancel its own close.
		/// </summary>
		private void menuItem21_Click(object sender, System.EventArgs e)
		{
			//primitive close all windows.
			System.Windows.Forms.Form frmActive = this.MdiParent;
			System.Windows.Forms.Form[] allSubForms = frmActive.MdiChildren;
			foreach(System.Windows.Forms.Form newForm in allSubForms)
				newForm.Close();
		}

		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form frmActive = this.MdiParent;
			frmActive.LayoutMdi(MdiLayout.Cascade);
		}

		private void menuItem18_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form frmActive = this.MdiParent;
			frmActive.LayoutMdi(MdiLayout.TileHorizontal);
		}

		private void menuItem19_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form frmActive = this.MdiParent;
			frmActive.LayoutMdi(MdiLayout.ArrangeIcons);
		}

		private void menuItem17_Click_1(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Checks a save-as choice before the dialog closes. The typed extension must match the
		/// chosen filter, calculator names are checked and may be corrected, and the document must
		/// fit the target's size limit; setting e.Cancel keeps the dialog open. Example: notes.txt
		/// typed with filter 1 selected gives TITEXTFILE against TI83PAPPVAR and is refused.
		/// </summary>
		private void _sfd_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string strBeforeVarName = _sfd.FileName;
			string strRawfileName = GetVarNameFromPath(strBeforeVarName);
			string strTempVarName = strRawfileName;

			DocDataType DDTtype = GetFileType(strBeforeVarName);

			DocDataType DDTtype2 = this.GetTypeFromFilter(_sfd.FilterIndex);

			if(DDTtype != DDTtype2 || (DDTtype == DocDataType.TIUNKNOWN && DDTtype2 ==DocDataType.TIUNKNOWN))
			{
				MessageBox.Show(this,"Invalid File Extension.","TI NoteFolio Creator");
				e.Cancel = true;
				return;
			}
			
			IVarEx IVxLocal = new TIVarExClass();
			NordeRio.TIDEVICETYPE TIDEVICEDET = NoteFolioUtils.GetTIDeviceType(null,strBeforeVarName);
			if(TIDEVICEDET != NordeRio.TIDEVICETYPE.A_TIDEVICETYPE_UNKNOWN)
			{
				IVxLocal.ValidateVarName(ti_data_types.TI_AppVariable, TIDEVICEDET, ref strTempVarName);
				if(strRawfileName != strTempVarName)
				{
					if(MessageBox.Show(this,
						NoteFolioUtils.LoadString("MESS_COMP_VARNAME")+"\n" +
						NoteFolioUtils.LoadString("MESS_NEW_VARNAME")+"\""+strTempVarName+"\". " +
						NoteFolioUtils.LoadString("MESS_CONFIRM_CONT"),
						"TI NoteFolio Creator",
						MessageBoxButtons.OKCancel) == DialogResult.Cancel)
						e.Cancel = true;
					else
						_sfd.FileName = Path.Combine(Path.GetDirectoryName(_sfd.FileName), strTempVarName + Path.GetExtension(_sfd.FileName));
				}
				//Check to see if the note will stay under the limits.
				long _devsize = 0;
				int  _numLines = 0;
				// The first out value here receives the overflow in characters, not the estimate.
				if(!ValidateFileSize(DDTtype, out _devsize, out _numLines))
				{
					string strMsg = "File Size Exceeds by approximately "
						+ _devsize.ToString()
						+ " characters or "
						+ _numLines.ToString()
						+ " lines for the target device.";
					MessageBox.Show(strMsg,"LormeRio");	
					e.Cancel = true;
					return;
			
				}

			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			DuplicateNote();
		}

		private void menuItem2_Popup(object sender, System.EventArgs e)
		{
			// Remove Note is enabled only when two or more notes exist.
			if(NoteCount() < 2)
				((MenuItem)sender).Enabled = false;
			else
				((MenuItem)sender).Enabled = true;
		}

		private void _txtNoteDescription_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{}

		private void _txtNoteDescription_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Each else binds to the nearest if, so Ctrl+V, Ctrl+PageUp, Ctrl+PageDown and the
			// Shift flag all need Control held. Ctrl+V goes through PasteText's conversion instead
			// of the control's own paste.
			if(e.Control)
				if(e.KeyCode == Keys.V)
			{
				//handle paste properly.
				PasteText();
				e.Handled = true;
			}
				else if(e.KeyCode == Keys.PageUp)
				//handle go to prev page
				this.MoveToPreviousNote();
			else
				if(e.KeyCode == Keys.PageDown)
				//handle go to next page
				this.MoveToNextNote();
			else
				if(e.Shift)
				this.boolShiftKeyPressed = true;

			// Delete and Backspace record what is about to go before the control removes it:
			// Delete takes the selection or the character after the caret, Backspace the selection
			// or the character before the caret, stored at caret minus one.
			if(e.KeyCode == Keys.Delete)
			{
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.CUT_DELETE_TXT;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart;
				if(_txtNoteDescription.SelectedText == "")
				{
					if(_txtNoteDescription.Text != "")
					{
						if(_txtNoteDescription.SelectionStart < _txtNoteDescription.Text.Length)
							((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.Text.Substring(_txtNoteDescription.SelectionStart,1);
					}
						
				}
				else
					((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.SelectedText;
			}
			else
				if(e.KeyCode == Keys.Back)
			{
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.boolTextUndo = true;
				((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.ActionTypeText = ActionType.CUT_DELETE_TXT;
				if(_txtNoteDescription.SelectedText == "")
				{
					if(_txtNoteDescription.Text != "")
					{						
						((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.Text.Substring(Math.Max(_txtNoteDescription.SelectionStart-1,0),1);					
						((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = this._txtNoteDescription.SelectionStart-1;
					}					
				}
				else
					if(_txtNoteDescription.Text != "")
					{
						((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.strText = _txtNoteDescription.SelectedText;
						((NoteFolioTabPage)_tbfolioCtrl.SelectedTab).tabUndoData.intCursorlocation = Math.Max(this._txtNoteDescription.SelectionStart,0);
					}
			}

		}

		private void _txtNoteDescription_SelectionChanged(object sender, System.EventArgs e)
		{
			((_frmMainWindow)this.MdiParent).boolSelectionChanged = true;
		}

		private void _frmFolio_Activated(object sender, System.EventArgs e)
		{
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
		}

		/// <summary>
		/// Each print run, the preview's and a print from the preview after it, starts again from
		/// the whole text that myReader holds.
		/// </summary>
		private void _printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			strPrintText = myReader.ReadToEnd();
			myReader = new StringReader(strPrintText);
		}

		private void _txtNoteDescription_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Tab after Shift, or Ctrl+Shift+Tab, goes to the next note.
			if(e.KeyCode == Keys.Tab)
				if(boolShiftKeyPressed || (e.Control && e.Shift))
			{
				//move to next note
				this.MoveToNextNote();
				// The flag is cleared so the next Tab alone does not move again.
				this.boolShiftKeyPressed = false;
			}
		}

		/// <summary>
		/// Per-document state for one form: path, type, note and size limits, flags and form kind.
		/// Assigning a device-edit path marks the document new and modified and keeps the path so
		/// the finalizer deletes that file when the object is collected.
		/// </summary>
		public class FolioData
		{
			private string strfolioName;
			private string _strDeviceEditPath;
			private int intmaxSize;
			private int intcurrSize;
			private int intmaxNotes;
			private DocDataType DDTfolioType;
			private bool boolmodifiedFlag;
			private bool boolnewDocumentFlag;
			//Form information
			private FormType FTfrmType;
			public TIMEMORYTYPE _MEMTYPE;
			private int intfrmCount;

			/// <summary>
			/// Function Name: strFolioName
			/// Comment: property for holding folio name
			/// Input: none
			/// OutPut: IF Property is GET, RETURN a string
			///         IF Property is SET, No return.
			/// On Error : none
			/// </summary>
			public string strFolioName
			{
				get{return strfolioName;}
				set{
					strfolioName = value;
					if(TI.Utils.Util.IsDeviceEditPath(strfolioName))
					{
						_strDeviceEditPath=strfolioName;
						//A file opened from the device is treated as a new, modified document.
						boolModifiedFlag = true;
						boolNewDocumentFlag = true;
					}
				}
			}	

			public int intMaxSize
			{
				get{return intmaxSize;}
				set{intmaxSize = value;}
			}
			
			public int intCurrSize
			{
				get{return intcurrSize;}
				set{intcurrSize = value;}
			}

			public int intMaxNotes
			{
				get{return intmaxNotes;}
				set{intmaxNotes = value;}
			}
			
			public DocDataType DDTFolioType
			{
				get{return DDTfolioType;}
				set{DDTfolioType = value;}	
			}

			public bool boolModifiedFlag
			{
				get{return boolmodifiedFlag;}
				set{boolmodifiedFlag = value;}
			}
			
			public bool boolNewDocumentFlag
			{
				get{return boolnewDocumentFlag;}
				set{boolnewDocumentFlag = value;}
			}
			
			public FormType FTFrmType
			{
				get{return FTfrmType;}
				set{FTfrmType = value;}
			}
			
			public int intFrmCount
			{
				get{return intfrmCount;}
				set{intfrmCount = value;}
			}

			/// <summary>
			/// Starts as an unnamed TIUNKNOWN document with zero limits, unmodified and not new.
			/// </summary>
			public FolioData()
			{
				strFolioName = null;
				intMaxSize = 0;
				intCurrSize = 0;
				intMaxNotes = 0;
				DDTFolioType = DocDataType.TIUNKNOWN;
				boolmodifiedFlag = false;
				boolnewDocumentFlag = false;
				//Form information.
				intfrmCount = 0;
			}
			/// <summary>
			/// Runs when the garbage collector finalizes the object, not when the form closes.
			/// </summary>
			~FolioData()
			{
				if(TI.Utils.Util.IsDeviceEditPath(_strDeviceEditPath))
					File.Delete(_strDeviceEditPath);
			}
		}
	}
}
