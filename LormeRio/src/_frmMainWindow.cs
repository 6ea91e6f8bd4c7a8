/*
 * The program's MDI main window and its entry point. Main shows the splash while the window is
 * built, and the window then offers the start-up dialog. Its menus start every job on the active
 * _frmFolio through that form's public methods and on the dialogs; the folios report their state
 * changes through boolStateChanged and boolSelectionChanged, and the menus are brought up to date
 * when the program is idle. The window keeps the list of open files (FolioList), the window counts
 * that title new documents (frmData), the options that the folios read and the recent-files list
 * in the registry that the start-up dialog also reads.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using NordeRio;
using TIPREFERENCESLib;

namespace LormeRio
{
	public class _frmMainWindow : System.Windows.Forms.Form, IMRUClient
	{
		/// <summary>
		/// Registry path, under HKEY_CURRENT_USER, of the program's settings; its MRU subkey holds
		/// the recent files file0 (newest) to file5.
		/// </summary>
		public const string strRegistryPath = @"Software\CalteZa\TI NoteFolio Creator";
		private const int MAX_MRU = 6;
		private const int WM_CLOSE = 0x0010;

		/// <summary>
		/// Set by a folio when the active document, its notes or its modified state may have
		/// changed, and by a selection change; the idle handler then updates the menus and clears
		/// both.
		/// </summary>
		public bool boolStateChanged;
		public bool boolSelectionChanged;
		/// <summary>
		/// Set by a folio whose close the user cancelled, so that Close All and Exit stop.
		/// </summary>
		public bool boolCancelAll;
		/// <summary>
		/// Paths of the files that are open, so that none is opened twice.
		/// </summary>
		public ArrayList FolioList = new ArrayList();
		/// <summary>
		/// 1 sends variables to the archive, 0 to RAM.
		/// </summary>
		public int boolMEMArchive = 0;
		/// <summary>
		/// 0 removes a note without asking, 1 asks first.
		/// </summary>
		public int boolDELETENote = 1;
		/// <summary>
		/// True when the classroom network transfer is installed, which Send to Class needs.
		/// </summary>
		public bool boolIfNavTransfer;
		/// <summary>
		/// The open/save folder of the options, where the file dialogs start.
		/// </summary>
		public string strDirPath = "";
		private frmData _frmData = new frmData();

		private System.Windows.Forms.MainMenu _mainMenu;
		private System.Windows.Forms.MenuItem _mnuFile;
		private System.Windows.Forms.MenuItem _mnuNew;
		private System.Windows.Forms.MenuItem _mnuOpen;
		private System.Windows.Forms.MenuItem _mnuClose;
		private System.Windows.Forms.MenuItem _mnuCloseAll;
		private System.Windows.Forms.MenuItem _mnuSave;
		private System.Windows.Forms.MenuItem _mnuSaveAs;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem _mnuInsertFile;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem _mnuPageSetup;
		private System.Windows.Forms.MenuItem _mnuPrintPreview;
		private System.Windows.Forms.MenuItem _mnuPrint;
		private System.Windows.Forms.MenuItem _mnuMRUSeparator;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem _mnuExit;
		private System.Windows.Forms.MenuItem _mnuEdit;
		private System.Windows.Forms.MenuItem _mnuUndo;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem _mnuCut;
		private System.Windows.Forms.MenuItem _mnuCopy;
		private System.Windows.Forms.MenuItem _mnuPaste;
		private System.Windows.Forms.MenuItem _mnuClear;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem _mnuSelectAll;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem _mnuFind;
		private System.Windows.Forms.MenuItem _mnuFindNext;
		private System.Windows.Forms.MenuItem _mnuReplace;
		private System.Windows.Forms.MenuItem _mnuNotes;
		private System.Windows.Forms.MenuItem _mnuAddNote;
		private System.Windows.Forms.MenuItem _mnuRemoveNote;
		private System.Windows.Forms.MenuItem _mnuDuplicateNote;
		private System.Windows.Forms.MenuItem _mnuSplitNote;
		private System.Windows.Forms.MenuItem _mnuMergeNotes;
		private System.Windows.Forms.MenuItem _mnuReorderNotes;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem _mnuGoToNote;
		private System.Windows.Forms.MenuItem _mnuNextNote;
		private System.Windows.Forms.MenuItem _mnuPreviousNote;
		private System.Windows.Forms.MenuItem _mnuTools;
		private System.Windows.Forms.MenuItem _mnuSendToDevice;
		private System.Windows.Forms.MenuItem _mnuSendToClass;
		private System.Windows.Forms.MenuItem _mnuSelectDevice;
		private System.Windows.Forms.MenuItem _mnuFolioSize;
		private System.Windows.Forms.MenuItem _mnuSize83;
		private System.Windows.Forms.MenuItem _mnuSize84;
		private System.Windows.Forms.MenuItem _mnuSize89;
		private System.Windows.Forms.MenuItem _mnuSize92;
		private System.Windows.Forms.MenuItem _mnuSizeV200;
		private System.Windows.Forms.MenuItem _mnuSpellCheck;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem _mnuOptions;
		private System.Windows.Forms.MenuItem _mnuWindow;
		private System.Windows.Forms.MenuItem _mnuCascade;
		private System.Windows.Forms.MenuItem _mnuTile;
		private System.Windows.Forms.MenuItem _mnuArrangeIcons;
		private System.Windows.Forms.MenuItem _mnuHelp;
		private System.Windows.Forms.MenuItem _mnuAbout;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Takes the open/save folder from the preferences and looks for the classroom transfer.
		/// </summary>
		public _frmMainWindow()
		{
			InitializeComponent();
			try
			{
				new PreferClass().get_UserdataPath(ref strDirPath);
			}
			catch
			{
				HandleError anError = new HandleError(NoteFolioInternalError.PREF_COMM_FAIL);
			}
			try
			{
				new NAVTRANSFERLib.NavTransClass();
				boolIfNavTransfer = true;
			}
			catch
			{
				boolIfNavTransfer = false;
			}
			PopulateMRUMenu();
			Application.Idle += new EventHandler(this._frmMainWindow_Idle);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Application.Idle -= new EventHandler(this._frmMainWindow_Idle);
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._mainMenu = new System.Windows.Forms.MainMenu();
			this._mnuFile = new System.Windows.Forms.MenuItem();
			this._mnuNew = new System.Windows.Forms.MenuItem();
			this._mnuOpen = new System.Windows.Forms.MenuItem();
			this._mnuClose = new System.Windows.Forms.MenuItem();
			this._mnuCloseAll = new System.Windows.Forms.MenuItem();
			this._mnuSave = new System.Windows.Forms.MenuItem();
			this._mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this._mnuInsertFile = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this._mnuPageSetup = new System.Windows.Forms.MenuItem();
			this._mnuPrintPreview = new System.Windows.Forms.MenuItem();
			this._mnuPrint = new System.Windows.Forms.MenuItem();
			this._mnuMRUSeparator = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this._mnuExit = new System.Windows.Forms.MenuItem();
			this._mnuEdit = new System.Windows.Forms.MenuItem();
			this._mnuUndo = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this._mnuCut = new System.Windows.Forms.MenuItem();
			this._mnuCopy = new System.Windows.Forms.MenuItem();
			this._mnuPaste = new System.Windows.Forms.MenuItem();
			this._mnuClear = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this._mnuSelectAll = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this._mnuFind = new System.Windows.Forms.MenuItem();
			this._mnuFindNext = new System.Windows.Forms.MenuItem();
			this._mnuReplace = new System.Windows.Forms.MenuItem();
			this._mnuNotes = new System.Windows.Forms.MenuItem();
			this._mnuAddNote = new System.Windows.Forms.MenuItem();
			this._mnuRemoveNote = new System.Windows.Forms.MenuItem();
			this._mnuDuplicateNote = new System.Windows.Forms.MenuItem();
			this._mnuSplitNote = new System.Windows.Forms.MenuItem();
			this._mnuMergeNotes = new System.Windows.Forms.MenuItem();
			this._mnuReorderNotes = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this._mnuGoToNote = new System.Windows.Forms.MenuItem();
			this._mnuNextNote = new System.Windows.Forms.MenuItem();
			this._mnuPreviousNote = new System.Windows.Forms.MenuItem();
			this._mnuTools = new System.Windows.Forms.MenuItem();
			this._mnuSendToDevice = new System.Windows.Forms.MenuItem();
			this._mnuSendToClass = new System.Windows.Forms.MenuItem();
			this._mnuSelectDevice = new System.Windows.Forms.MenuItem();
			this._mnuFolioSize = new System.Windows.Forms.MenuItem();
			this._mnuSize83 = new System.Windows.Forms.MenuItem();
			this._mnuSize84 = new System.Windows.Forms.MenuItem();
			this._mnuSize89 = new System.Windows.Forms.MenuItem();
			this._mnuSize92 = new System.Windows.Forms.MenuItem();
			this._mnuSizeV200 = new System.Windows.Forms.MenuItem();
			this._mnuSpellCheck = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this._mnuOptions = new System.Windows.Forms.MenuItem();
			this._mnuWindow = new System.Windows.Forms.MenuItem();
			this._mnuCascade = new System.Windows.Forms.MenuItem();
			this._mnuTile = new System.Windows.Forms.MenuItem();
			this._mnuArrangeIcons = new System.Windows.Forms.MenuItem();
			this._mnuHelp = new System.Windows.Forms.MenuItem();
			this._mnuAbout = new System.Windows.Forms.MenuItem();
			// 
			// _mainMenu
			// 
			this._mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuFile,
				this._mnuEdit,
				this._mnuNotes,
				this._mnuTools,
				this._mnuWindow,
				this._mnuHelp});
			// 
			// _mnuFile
			// 
			this._mnuFile.Index = 0;
			this._mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuNew,
				this._mnuOpen,
				this._mnuClose,
				this._mnuCloseAll,
				this._mnuSave,
				this._mnuSaveAs,
				this.menuItem1,
				this._mnuInsertFile,
				this.menuItem2,
				this._mnuPageSetup,
				this._mnuPrintPreview,
				this._mnuPrint,
				this._mnuMRUSeparator,
				this.menuItem3,
				this._mnuExit});
			this._mnuFile.Text = "&File";
			// 
			// _mnuNew
			// 
			this._mnuNew.Index = 0;
			this._mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this._mnuNew.Text = "&New...";
			this._mnuNew.Click += new System.EventHandler(this._mnuNew_Click);
			// 
			// _mnuOpen
			// 
			this._mnuOpen.Index = 1;
			this._mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this._mnuOpen.Text = "&Open...";
			this._mnuOpen.Click += new System.EventHandler(this._mnuOpen_Click);
			// 
			// _mnuClose
			// 
			this._mnuClose.Index = 2;
			this._mnuClose.Text = "&Close";
			this._mnuClose.Click += new System.EventHandler(this._mnuClose_Click);
			// 
			// _mnuCloseAll
			// 
			this._mnuCloseAll.Index = 3;
			this._mnuCloseAll.Text = "Close A&ll";
			this._mnuCloseAll.Click += new System.EventHandler(this._mnuCloseAll_Click);
			// 
			// _mnuSave
			// 
			this._mnuSave.Index = 4;
			this._mnuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this._mnuSave.Text = "&Save";
			this._mnuSave.Click += new System.EventHandler(this._mnuSave_Click);
			// 
			// _mnuSaveAs
			// 
			this._mnuSaveAs.Index = 5;
			this._mnuSaveAs.Text = "Save &As...";
			this._mnuSaveAs.Click += new System.EventHandler(this._mnuSaveAs_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.Text = "-";
			// 
			// _mnuInsertFile
			// 
			this._mnuInsertFile.Index = 7;
			this._mnuInsertFile.Text = "&Insert File...";
			this._mnuInsertFile.Click += new System.EventHandler(this._mnuInsertFile_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 8;
			this.menuItem2.Text = "-";
			// 
			// _mnuPageSetup
			// 
			this._mnuPageSetup.Index = 9;
			this._mnuPageSetup.Text = "Page Set&up...";
			this._mnuPageSetup.Click += new System.EventHandler(this._mnuPageSetup_Click);
			// 
			// _mnuPrintPreview
			// 
			this._mnuPrintPreview.Index = 10;
			this._mnuPrintPreview.Text = "Print Pre&view";
			this._mnuPrintPreview.Click += new System.EventHandler(this._mnuPrintPreview_Click);
			// 
			// _mnuPrint
			// 
			this._mnuPrint.Index = 11;
			this._mnuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this._mnuPrint.Text = "&Print...";
			this._mnuPrint.Click += new System.EventHandler(this._mnuPrint_Click);
			// 
			// _mnuMRUSeparator
			// 
			this._mnuMRUSeparator.Index = 12;
			this._mnuMRUSeparator.Text = "-";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 13;
			this.menuItem3.Text = "-";
			// 
			// _mnuExit
			// 
			this._mnuExit.Index = 14;
			this._mnuExit.Text = "E&xit";
			this._mnuExit.Click += new System.EventHandler(this._mnuExit_Click);
			// 
			// _mnuEdit
			// 
			this._mnuEdit.Index = 1;
			this._mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuUndo,
				this.menuItem4,
				this._mnuCut,
				this._mnuCopy,
				this._mnuPaste,
				this._mnuClear,
				this.menuItem5,
				this._mnuSelectAll,
				this.menuItem6,
				this._mnuFind,
				this._mnuFindNext,
				this._mnuReplace});
			this._mnuEdit.Text = "&Edit";
			this._mnuEdit.Popup += new System.EventHandler(this._mnuEdit_Popup);
			// 
			// _mnuUndo
			// 
			this._mnuUndo.Index = 0;
			this._mnuUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this._mnuUndo.Text = "&Undo";
			this._mnuUndo.Click += new System.EventHandler(this._mnuUndo_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// _mnuCut
			// 
			this._mnuCut.Index = 2;
			this._mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this._mnuCut.Text = "Cu&t";
			this._mnuCut.Click += new System.EventHandler(this._mnuCut_Click);
			// 
			// _mnuCopy
			// 
			this._mnuCopy.Index = 3;
			this._mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this._mnuCopy.Text = "&Copy";
			this._mnuCopy.Click += new System.EventHandler(this._mnuCopy_Click);
			// 
			// _mnuPaste
			// 
			this._mnuPaste.Index = 4;
			this._mnuPaste.Text = "&Paste\tCtrl+V";
			this._mnuPaste.Click += new System.EventHandler(this._mnuPaste_Click);
			// 
			// _mnuClear
			// 
			this._mnuClear.Index = 5;
			this._mnuClear.Text = "Cle&ar";
			this._mnuClear.Click += new System.EventHandler(this._mnuClear_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 6;
			this.menuItem5.Text = "-";
			// 
			// _mnuSelectAll
			// 
			this._mnuSelectAll.Index = 7;
			this._mnuSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this._mnuSelectAll.Text = "Select A&ll";
			this._mnuSelectAll.Click += new System.EventHandler(this._mnuSelectAll_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 8;
			this.menuItem6.Text = "-";
			// 
			// _mnuFind
			// 
			this._mnuFind.Index = 9;
			this._mnuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this._mnuFind.Text = "&Find...";
			this._mnuFind.Click += new System.EventHandler(this._mnuFind_Click);
			// 
			// _mnuFindNext
			// 
			this._mnuFindNext.Index = 10;
			this._mnuFindNext.Shortcut = System.Windows.Forms.Shortcut.F3;
			this._mnuFindNext.Text = "Find &Next";
			this._mnuFindNext.Click += new System.EventHandler(this._mnuFindNext_Click);
			// 
			// _mnuReplace
			// 
			this._mnuReplace.Index = 11;
			this._mnuReplace.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this._mnuReplace.Text = "&Replace...";
			this._mnuReplace.Click += new System.EventHandler(this._mnuReplace_Click);
			// 
			// _mnuNotes
			// 
			this._mnuNotes.Index = 2;
			this._mnuNotes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuAddNote,
				this._mnuRemoveNote,
				this._mnuDuplicateNote,
				this._mnuSplitNote,
				this._mnuMergeNotes,
				this._mnuReorderNotes,
				this.menuItem7,
				this._mnuGoToNote,
				this._mnuNextNote,
				this._mnuPreviousNote});
			this._mnuNotes.Text = "&Notes";
			// 
			// _mnuAddNote
			// 
			this._mnuAddNote.Index = 0;
			this._mnuAddNote.Text = "&Add Note";
			this._mnuAddNote.Click += new System.EventHandler(this._mnuAddNote_Click);
			// 
			// _mnuRemoveNote
			// 
			this._mnuRemoveNote.Index = 1;
			this._mnuRemoveNote.Text = "Remo&ve Note";
			this._mnuRemoveNote.Click += new System.EventHandler(this._mnuRemoveNote_Click);
			// 
			// _mnuDuplicateNote
			// 
			this._mnuDuplicateNote.Index = 2;
			this._mnuDuplicateNote.Text = "&Duplicate Note";
			this._mnuDuplicateNote.Click += new System.EventHandler(this._mnuDuplicateNote_Click);
			// 
			// _mnuSplitNote
			// 
			this._mnuSplitNote.Index = 3;
			this._mnuSplitNote.Text = "&Split Note";
			this._mnuSplitNote.Click += new System.EventHandler(this._mnuSplitNote_Click);
			// 
			// _mnuMergeNotes
			// 
			this._mnuMergeNotes.Index = 4;
			this._mnuMergeNotes.Text = "&Merge Notes...";
			this._mnuMergeNotes.Click += new System.EventHandler(this._mnuMergeNotes_Click);
			// 
			// _mnuReorderNotes
			// 
			this._mnuReorderNotes.Index = 5;
			this._mnuReorderNotes.Text = "&Reorder Notes...";
			this._mnuReorderNotes.Click += new System.EventHandler(this._mnuReorderNotes_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			this.menuItem7.Text = "-";
			// 
			// _mnuGoToNote
			// 
			this._mnuGoToNote.Index = 7;
			this._mnuGoToNote.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this._mnuGoToNote.Text = "&Go To Note...";
			this._mnuGoToNote.Click += new System.EventHandler(this._mnuGoToNote_Click);
			// 
			// _mnuNextNote
			// 
			this._mnuNextNote.Index = 8;
			this._mnuNextNote.Text = "&Next Note\tCtrl+PgDn";
			this._mnuNextNote.Click += new System.EventHandler(this._mnuNextNote_Click);
			// 
			// _mnuPreviousNote
			// 
			this._mnuPreviousNote.Index = 9;
			this._mnuPreviousNote.Text = "&Previous Note\tCtrl+PgUp";
			this._mnuPreviousNote.Click += new System.EventHandler(this._mnuPreviousNote_Click);
			// 
			// _mnuTools
			// 
			this._mnuTools.Index = 3;
			this._mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuSendToDevice,
				this._mnuSendToClass,
				this._mnuSelectDevice,
				this._mnuFolioSize,
				this._mnuSpellCheck,
				this.menuItem8,
				this._mnuOptions});
			this._mnuTools.Text = "&Tools";
			// 
			// _mnuSendToDevice
			// 
			this._mnuSendToDevice.Index = 0;
			this._mnuSendToDevice.Text = "Send to &Device...";
			this._mnuSendToDevice.Click += new System.EventHandler(this._mnuSendToDevice_Click);
			// 
			// _mnuSendToClass
			// 
			this._mnuSendToClass.Index = 1;
			this._mnuSendToClass.Text = "Send to &Class...";
			this._mnuSendToClass.Click += new System.EventHandler(this._mnuSendToClass_Click);
			// 
			// _mnuSelectDevice
			// 
			this._mnuSelectDevice.Index = 2;
			this._mnuSelectDevice.Text = "Se&lect Device...";
			this._mnuSelectDevice.Click += new System.EventHandler(this._mnuSelectDevice_Click);
			// 
			// _mnuFolioSize
			// 
			this._mnuFolioSize.Index = 3;
			this._mnuFolioSize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuSize83,
				this._mnuSize84,
				this._mnuSize89,
				this._mnuSize92,
				this._mnuSizeV200});
			this._mnuFolioSize.Text = "Folio Si&ze";
			// 
			// _mnuSize83
			// 
			this._mnuSize83.Index = 0;
			this._mnuSize83.Text = "TI-83 Plus / TI-83 Plus Silver Edition";
			this._mnuSize83.Click += new System.EventHandler(this._mnuSize_Click);
			// 
			// _mnuSize84
			// 
			this._mnuSize84.Index = 1;
			this._mnuSize84.Text = "TI-84 Plus Family";
			this._mnuSize84.Click += new System.EventHandler(this._mnuSize_Click);
			// 
			// _mnuSize89
			// 
			this._mnuSize89.Index = 2;
			this._mnuSize89.Text = "TI-89 Family";
			this._mnuSize89.Click += new System.EventHandler(this._mnuSize_Click);
			// 
			// _mnuSize92
			// 
			this._mnuSize92.Index = 3;
			this._mnuSize92.Text = "TI-92 Plus";
			this._mnuSize92.Click += new System.EventHandler(this._mnuSize_Click);
			// 
			// _mnuSizeV200
			// 
			this._mnuSizeV200.Index = 4;
			this._mnuSizeV200.Text = "Voyage 200";
			this._mnuSizeV200.Click += new System.EventHandler(this._mnuSize_Click);
			// 
			// _mnuSpellCheck
			// 
			this._mnuSpellCheck.Index = 4;
			this._mnuSpellCheck.Shortcut = System.Windows.Forms.Shortcut.F7;
			this._mnuSpellCheck.Text = "&Spell Check";
			this._mnuSpellCheck.Click += new System.EventHandler(this._mnuSpellCheck_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 5;
			this.menuItem8.Text = "-";
			// 
			// _mnuOptions
			// 
			this._mnuOptions.Index = 6;
			this._mnuOptions.Text = "&Options...";
			this._mnuOptions.Click += new System.EventHandler(this._mnuOptions_Click);
			// 
			// _mnuWindow
			// 
			this._mnuWindow.Index = 4;
			this._mnuWindow.MdiList = true;
			this._mnuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuCascade,
				this._mnuTile,
				this._mnuArrangeIcons});
			this._mnuWindow.Text = "&Window";
			// 
			// _mnuCascade
			// 
			this._mnuCascade.Index = 0;
			this._mnuCascade.Text = "&Cascade";
			this._mnuCascade.Click += new System.EventHandler(this._mnuCascade_Click);
			// 
			// _mnuTile
			// 
			this._mnuTile.Index = 1;
			this._mnuTile.Text = "&Tile";
			this._mnuTile.Click += new System.EventHandler(this._mnuTile_Click);
			// 
			// _mnuArrangeIcons
			// 
			this._mnuArrangeIcons.Index = 2;
			this._mnuArrangeIcons.Text = "&Arrange Icons";
			this._mnuArrangeIcons.Click += new System.EventHandler(this._mnuArrangeIcons_Click);
			// 
			// _mnuHelp
			// 
			this._mnuHelp.Index = 5;
			this._mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._mnuAbout});
			this._mnuHelp.Text = "&Help";
			// 
			// _mnuAbout
			// 
			this._mnuAbout.Index = 0;
			this._mnuAbout.Text = "&About TI NoteFolio Creator...";
			this._mnuAbout.Click += new System.EventHandler(this._mnuAbout_Click);
			// 
			// _frmMainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 540);
			this.IsMdiContainer = true;
			this.Menu = this._mainMenu;
			this.Name = "_frmMainWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TI NoteFolio Creator";
			this.Shown += new System.EventHandler(this._frmMainWindow_Shown);

		}
		#endregion

		/// <summary>
		/// Shows the splash while the main window is built, then runs the main window.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			_frmSplashScreenDlg splash = new _frmSplashScreenDlg();
			splash.Show();
			splash.Refresh();
			_frmMainWindow mainWindow = new _frmMainWindow();
			splash.Close();
			Application.Run(mainWindow);
		}

		/// <summary>
		/// The folio in the active window, or null when none is open.
		/// </summary>
		public _frmFolio ActiveFolio
		{
			get { return this.ActiveMdiChild as _frmFolio; }
		}

		private TIMEMORYTYPE MemoryType
		{
			get { return boolMEMArchive == 1 ? TIMEMORYTYPE.MEMORY_TYPE_ARCHIVE : TIMEMORYTYPE.MEMORY_TYPE_RAM; }
		}

		/// <summary>
		/// Offers the start-up dialog: a new folio of the chosen type, a recent file, or the Open
		/// dialog for its browse entry. Cancel leaves the window empty.
		/// </summary>
		public void ShowStartupDialog()
		{
			_frmDocumentSelectionDlg startDlg = new _frmDocumentSelectionDlg(strRegistryPath);
			if (startDlg.ShowDialog(this) != DialogResult.OK)
				return;
			if (startDlg.frmType == FormType.NewForm)
				NewDocument(startDlg.DDTFileType);
			else if (startDlg.strFileName == "")
				OpenDocument();
			else
				OpenFile(startDlg.strFileName);
		}

		/// <summary>
		/// Opens a new, untitled document of a type, numbered by the count of its kind: rich text,
		/// plain text or calculator folio.
		/// </summary>
		public _frmFolio NewDocument(DocDataType DDTFileType)
		{
			int intCount;
			if (DDTFileType == DocDataType.TIRICHEDITFILE)
				intCount = ++_frmData.frmRTFCount;
			else if (DDTFileType == DocDataType.TITEXTFILE)
				intCount = ++_frmData.frmTEXTCount;
			else
				intCount = ++_frmData.frmAPPVARCount;
			_frmFolio newFolio = new _frmFolio(DDTFileType, FormType.NewForm, "", intCount, MemoryType);
			newFolio.MdiParent = this;
			newFolio.Show();
			return newFolio;
		}

		/// <summary>
		/// Lets the user pick a file in the Open dialog and opens it.
		/// </summary>
		public void OpenDocument()
		{
			OpenFileDialog ofdOpen = new OpenFileDialog();
			ofdOpen.Filter = _frmFolio.strOpenFilter;
			ofdOpen.InitialDirectory = strDirPath;
			if (ofdOpen.ShowDialog(this) == DialogResult.OK)
				OpenFile(ofdOpen.FileName);
		}

		/// <summary>
		/// Opens a file in a new window and records it as recent. A file already open is brought
		/// to the front instead; a file of an unknown type is refused, and so is an application
		/// variable that is not a folio. Returns the window showing the file, or null.
		/// </summary>
		public _frmFolio OpenFile(string strFileName)
		{
			foreach (Form child in this.MdiChildren)
			{
				if (child is _frmFolio && ((_frmFolio)child)._FDformData.strFolioName == strFileName)
				{
					child.Activate();
					return (_frmFolio)child;
				}
			}
			DocDataType DDTFileType;
			using (_frmFolio typeReader = new _frmFolio())
				DDTFileType = typeReader.GetFileType(strFileName);
			if (DDTFileType == DocDataType.TIUNKNOWN)
			{
				NoteFolioUtils.ShowErrorMessage(this, null, "UNKNOWN_FORMAT");
				return null;
			}
			if (DDTFileType != DocDataType.TITEXTFILE && DDTFileType != DocDataType.TIRICHEDITFILE && DDTFileType != DocDataType.TIWORDDOC
				&& !NoteFolioUtils.CheckAppVar(strFileName))
				return null;
			_frmFolio openFolio = new _frmFolio(DDTFileType, FormType.OpenForm, strFileName, MemoryType, TI.Utils.Util.IsDeviceEditPath(strFileName));
			openFolio.MdiParent = this;
			openFolio.Show();
			FolioList.Add(strFileName);
			AddToMRU(strFileName);
			return openFolio;
		}

		public void OpenMRUFile(string fileName)
		{
			OpenFile(fileName);
		}

		/// <summary>
		/// Puts a file at the top of the recent files in the registry, without repeats and at most
		/// six, and rebuilds the File menu's list.
		/// </summary>
		public void AddToMRU(string strFileName)
		{
			RegistryKey rkey = Registry.CurrentUser.CreateSubKey(strRegistryPath + "\\MRU");
			ArrayList files = new ArrayList();
			files.Add(strFileName);
			foreach (string strFile in RecentFiles())
			{
				if (strFile != strFileName && files.Count < MAX_MRU)
					files.Add(strFile);
			}
			for (int i = 0; i < files.Count; i++)
				rkey.SetValue("file" + i, files[i]);
			rkey.Close();
			PopulateMRUMenu();
		}

		/// <summary>
		/// The recent files, newest first, read as the start-up dialog reads them.
		/// </summary>
		private ArrayList RecentFiles()
		{
			ArrayList files = new ArrayList();
			RegistryKey rkey = Registry.CurrentUser.OpenSubKey(strRegistryPath + "\\MRU");
			for (int i = 0; rkey != null && i < MAX_MRU; i++)
			{
				string strFile = (string)rkey.GetValue("file" + i, "");
				if (strFile.Length == 0)
					break;
				files.Add(strFile);
			}
			return files;
		}

		/// <summary>
		/// Lists the recent files in the File menu, numbered, between the print items and Exit.
		/// </summary>
		private void PopulateMRUMenu()
		{
			while (_mnuFile.MenuItems[_mnuMRUSeparator.Index + 1] != menuItem3)
				_mnuFile.MenuItems.RemoveAt(_mnuMRUSeparator.Index + 1);
			ArrayList files = RecentFiles();
			for (int i = 0; i < files.Count; i++)
			{
				MenuItem mruItem = new MenuItem("&" + (i + 1) + " " + files[i], new EventHandler(this._mnuMRUFile_Click));
				mruItem.Tag = files[i];
				_mnuFile.MenuItems.Add(_mnuMRUSeparator.Index + 1 + i, mruItem);
			}
			_mnuMRUSeparator.Visible = files.Count > 0;
		}

		/// <summary>
		/// Closes every document, stopping at the first whose close the user cancels. Returns
		/// false when one was cancelled or is left open.
		/// </summary>
		public bool CloseAll()
		{
			boolCancelAll = false;
			foreach (Form child in this.MdiChildren)
			{
				child.Close();
				if (boolCancelAll)
					return false;
			}
			return this.MdiChildren.Length == 0;
		}

		/// <summary>
		/// Saves the active document, under its name or through Save As, and records it as recent;
		/// a folio saved as one file per note keeps no name of its own.
		/// </summary>
		private void SaveActive(bool boolSaveAs)
		{
			_frmFolio folio = ActiveFolio;
			if ((boolSaveAs ? folio.SaveAs() : folio.Save()) && folio._FDformData.strFolioName.Trim().Length > 0)
				AddToMRU(folio._FDformData.strFolioName);
			boolStateChanged = true;
		}

		/// <summary>
		/// Enables each menu item for the active folio's state: document items when a folio is
		/// open, note items for multi-note folios, editing items by selection, undo and content.
		/// </summary>
		private void UpdateMenus()
		{
			_frmFolio folio = ActiveFolio;
			bool boolFolio = folio != null;
			bool boolNotes = boolFolio && folio._FDformData.intMaxNotes > 1;
			bool boolSelected = boolFolio && folio.IsTextSelected();
			bool boolText = boolFolio && !folio.IsEmptyText();
			int intNotes = boolFolio ? folio.NoteCount() : 0;

			foreach (MenuItem item in new MenuItem[] { _mnuClose, _mnuCloseAll, _mnuSave, _mnuSaveAs, _mnuInsertFile, _mnuPageSetup,
				_mnuPrintPreview, _mnuPrint, _mnuPaste, _mnuSendToDevice, _mnuFolioSize, _mnuSpellCheck })
				item.Enabled = boolFolio;
			_mnuUndo.Enabled = boolFolio && folio.UndoPossible();
			_mnuCut.Enabled = boolSelected;
			_mnuCopy.Enabled = boolSelected;
			_mnuClear.Enabled = boolSelected;
			_mnuSelectAll.Enabled = boolText;
			_mnuFind.Enabled = boolText;
			_mnuFindNext.Enabled = boolText;
			_mnuReplace.Enabled = boolText;
			_mnuSendToClass.Enabled = boolFolio && boolIfNavTransfer;
			_mnuAddNote.Enabled = boolNotes;
			_mnuDuplicateNote.Enabled = boolNotes;
			_mnuSplitNote.Enabled = boolNotes && boolSelected;
			_mnuRemoveNote.Enabled = boolNotes && intNotes > 1;
			_mnuMergeNotes.Enabled = boolNotes && intNotes > 1;
			_mnuReorderNotes.Enabled = boolNotes && intNotes > 1;
			_mnuGoToNote.Enabled = boolNotes && intNotes > 1;
			_mnuNextNote.Enabled = boolNotes && intNotes > 1;
			_mnuPreviousNote.Enabled = boolNotes && intNotes > 1;
		}

		private void _frmMainWindow_Idle(object sender, EventArgs e)
		{
			if (!boolStateChanged && !boolSelectionChanged)
				return;
			boolStateChanged = false;
			boolSelectionChanged = false;
			UpdateMenus();
		}

		private void _frmMainWindow_Shown(object sender, EventArgs e)
		{
			UpdateMenus();
			ShowStartupDialog();
		}

		/// <summary>
		/// Closing the window (Exit, the close box) closes the documents first, one by one, each
		/// asked about once; one left open keeps the program open.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_CLOSE && !CloseAll())
				return;
			base.WndProc(ref m);
		}

		private void _mnuNew_Click(object sender, System.EventArgs e)
		{
			_frmSelection newDlg = new _frmSelection(this.MdiChildren.Length);
			if (newDlg.ShowDialog(this) == DialogResult.OK)
				NewDocument(newDlg.DDTFileType);
		}

		private void _mnuOpen_Click(object sender, System.EventArgs e)
		{
			OpenDocument();
		}

		private void _mnuMRUFile_Click(object sender, System.EventArgs e)
		{
			OpenMRUFile((string)((MenuItem)sender).Tag);
		}

		private void _mnuClose_Click(object sender, System.EventArgs e)
		{
			this.ActiveMdiChild.Close();
		}

		private void _mnuCloseAll_Click(object sender, System.EventArgs e)
		{
			CloseAll();
		}

		private void _mnuSave_Click(object sender, System.EventArgs e)
		{
			SaveActive(false);
		}

		private void _mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveActive(true);
		}

		private void _mnuInsertFile_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.InsertFile();
		}

		private void _mnuPageSetup_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.PageSetup();
		}

		private void _mnuPrintPreview_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.PrintPreview();
		}

		private void _mnuPrint_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.PrintDocument();
		}

		private void _mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void _mnuUndo_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.UndoLastAction();
		}

		private void _mnuCut_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.CutText();
		}

		private void _mnuCopy_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.CopyText();
		}

		/// <summary>
		/// Paste is offered only while the clipboard holds text.
		/// </summary>
		private void _mnuEdit_Popup(object sender, System.EventArgs e)
		{
			_mnuPaste.Enabled = ActiveFolio != null && Clipboard.ContainsText();
		}

		private void _mnuPaste_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.PasteText();
		}

		private void _mnuClear_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.ClearText();
		}

		private void _mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.SelectAll();
		}

		private void _mnuFind_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.Findfrm();
		}

		private void _mnuFindNext_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.FindNextfrm();
		}

		private void _mnuReplace_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.Replacefrm();
		}

		private void _mnuAddNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.AddNote();
		}

		private void _mnuRemoveNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.RemoveNote();
		}

		private void _mnuDuplicateNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.DuplicateNote();
		}

		private void _mnuSplitNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.SplitNotes();
		}

		private void _mnuMergeNotes_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.MergeNotes();
		}

		private void _mnuReorderNotes_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.ReorderNotes();
		}

		private void _mnuGoToNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.GoToNote();
		}

		private void _mnuNextNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.MoveToNextNote();
		}

		private void _mnuPreviousNote_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.MoveToPreviousNote();
		}

		private void _mnuSendToDevice_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.SendToDevice();
		}

		private void _mnuSendToClass_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.SendToClass();
		}

		private void _mnuSelectDevice_Click(object sender, System.EventArgs e)
		{
			NoteFolioUtils.SelectDevice(this);
		}

		/// <summary>
		/// Each item of Folio Size is named as ShowCurrentSize knows the device.
		/// </summary>
		private void _mnuSize_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.ShowCurrentSize(((MenuItem)sender).Text);
		}

		private void _mnuSpellCheck_Click(object sender, System.EventArgs e)
		{
			ActiveFolio.SpellCheck();
		}

		/// <summary>
		/// Shows the options with the current memory and delete settings and takes the new ones
		/// on OK; the dialog itself stores the folder in the preferences and in strDirPath.
		/// </summary>
		private void _mnuOptions_Click(object sender, System.EventArgs e)
		{
			_frmOptionsDlg optionsDlg = new _frmOptionsDlg(boolMEMArchive == 1, boolDELETENote != 0);
			if (optionsDlg.ShowDialog(this) != DialogResult.OK)
				return;
			boolMEMArchive = optionsDlg.boolMEMARCHIVE ? 1 : 0;
			boolDELETENote = optionsDlg.boolDELETENOTE ? 1 : 0;
		}

		private void _mnuCascade_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.Cascade);
		}

		private void _mnuTile_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.TileHorizontal);
		}

		private void _mnuArrangeIcons_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.ArrangeIcons);
		}

		private void _mnuAbout_Click(object sender, System.EventArgs e)
		{
			new _frmAbout().ShowDialog(this);
		}
	}
}
