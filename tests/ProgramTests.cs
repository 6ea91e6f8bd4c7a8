/*
 * The program's frame through the main window: start-up, new and open, recent files, save, close,
 * editing, find and replace, notes, options, about and the window layout.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace LormeRio.Tests
{
	/// <summary>
	/// Exercises the main window's menus and the folio's editing commands through the inherited
	/// mainWindow, strFolder and NewFolio. Several tests check what the program leaves behind
	/// rather than its windows: the MRU key under _frmMainWindow.strRegistryPath, the version key
	/// the About box reads, and plain-text files written in UTF-16. Dialogs records message texts
	/// and, for other forms, their names, so a form without a name shows up as an empty entry.
	/// </summary>
	public class ProgramTests : WindowTests
	{
		[Fact]
		public void StartupDialogMakesTheChosenFolioOrOpensARecentFile()
		{
			// Index 1 of _cmbNoteType makes a 68K folio, and its title pairs the Untitled counter
			// with the family name.
			using (new Dialogs(form => { Ui.Find<ComboBox>(form, "_cmbNoteType").SelectedIndex = 1; Ui.Find<Button>(form, "_btnOk").PerformClick(); }))
				mainWindow.ShowStartupDialog();
			Assert.Equal("Untitled1-TI-89 Family", mainWindow.ActiveFolio.Text);

			// When a recent file is opened from the startup dialog, only that dialog may appear,
			// and index 1 of the recent list is the file just added. Cancel at the end must create
			// no document, leaving two.
			string strFile = Ui.WriteFile(strFolder, "recent.txt", "from the list");
			mainWindow.AddToMRU(strFile);
			Dialogs dialogs;
			using (dialogs = new Dialogs(form =>
			{
				Ui.Find<RadioButton>(form, "_rbxOpenNote").Checked = true;
				Ui.Find<ListBox>(form, "_lstBoxRecentDocs").SelectedIndex = 1;
				Ui.Find<Button>(form, "_btnOk").PerformClick();
			}))
				mainWindow.ShowStartupDialog();
			Assert.Equal("from the list", Ui.Editor(mainWindow.ActiveFolio).Text);
			Assert.Equal(new[] { "_frmDocumentSelectionDlg" }, dialogs.Shown);

			using (new Dialogs(Dialogs.Click("_btnCancel")))
				mainWindow.ShowStartupDialog();
			Assert.Equal(2, mainWindow.MdiChildren.Length);
		}

		[Fact]
		public void NewDocumentsAreTitledAndCountedByKind()
		{
			// The four application-variable types share one Untitled counter, while plain text and
			// rich text each count File1, File2 on their own. The note tabs are visible only for
			// the three 68K types at indices 1 to 3.
			DocDataType[] types = { DocDataType.TI83PAPPVAR, DocDataType.TI89APPVAR, DocDataType.TI92PAPPVAR,
				DocDataType.TIVOYAGE200APPVAR, DocDataType.TITEXTFILE, DocDataType.TIRICHEDITFILE, DocDataType.TITEXTFILE };
			string[] titles = { "Untitled1-TI-83 Plus Family/ TI-84 Plus Family", "Untitled2-TI-89 Family", "Untitled3-TI-92 Plus",
				"Untitled4-Voyage 200", "File1-Plain Text", "File1-Rich Text", "File2-Plain Text" };
			for (int i = 0; i < types.Length; i++)
			{
				_frmFolio folio = mainWindow.NewDocument(types[i]);
				Assert.Equal(titles[i], folio.Text);
				Assert.Equal(i >= 1 && i <= 3, Ui.Find<TabControl>(folio, "_tbfolioCtrl").Visible);
			}
		}

		[Fact]
		public void OpenShowsTheFileLocksItAndOpensItOnce()
		{
			// An open document holds its file exclusively, so opening it for write with
			// FileShare.None throws. Opening it again returns the same window, and FolioList keeps
			// the paths in opening order.
			string strText = Ui.WriteFile(strFolder, "plain.txt", "plain words");
			string strRtf = Path.Combine(strFolder, "rich.rtf");
			File.WriteAllText(strRtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 rich words\par}");

			_frmFolio folio = mainWindow.OpenFile(strText);
			Assert.Equal("plain words", Ui.Editor(folio).Text);
			Assert.Equal(NoteFolioUtils.CompactPath(strText, 30), folio.Text);
			Assert.Throws<IOException>(() => File.Open(strText, FileMode.Open, FileAccess.ReadWrite, FileShare.None));
			Assert.Same(folio, mainWindow.OpenFile(strText));
			Assert.StartsWith("rich words", Ui.Editor(mainWindow.OpenFile(strRtf)).Text);
			Assert.Equal(2, mainWindow.MdiChildren.Length);
			Assert.Equal(new object[] { strText, strRtf }, mainWindow.FolioList.ToArray());
		}

		[Fact]
		public void AnUnknownFileTypeIsRefused()
		{
			Dialogs dialogs;
			using (dialogs = new Dialogs())
				Assert.Null(mainWindow.OpenFile(Ui.WriteFile(strFolder, "notes.xyz", "x")));
			Assert.Equal(new[] { NoteFolioUtils.LoadString("UNKNOWN_FORMAT") }, dialogs.Shown);
			Assert.Empty(mainWindow.MdiChildren);
		}

		[Fact]
		public void RecentFilesKeepTheNewestSixWithoutRepeats()
		{
			// Worked order: opening f0 to f7 leaves f7, f6, f5, f4, f3, f2, the newest six.
			// Opening f3 again through the MRU moves it to the top without a second entry, giving
			// f3, f7, f6, f5, f4, f2 as file0 to file5. The first entry appears as &1 at File menu
			// index 13.
			string[] files = new string[8];
			for (int i = 0; i < files.Length; i++)
				files[i] = Ui.WriteFile(strFolder, "f" + i + ".txt", "text " + i);
			foreach (string strFile in files)
				mainWindow.OpenFile(strFile);
			mainWindow.OpenFile(files[3]).Close();
			mainWindow.OpenMRUFile(files[3]);

			RegistryKey mru = Registry.CurrentUser.OpenSubKey(_frmMainWindow.strRegistryPath + "\\MRU");
			string[] expected = { files[3], files[7], files[6], files[5], files[4], files[2] };
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], mru.GetValue("file" + i));
			MenuItem fileMenu = Ui.Field<MenuItem>(mainWindow, "_mnuFile");
			Assert.Equal("&1 " + files[3], fileMenu.MenuItems[13].Text);
		}

		[Fact]
		public void SaveWritesTheFileAndFollowsItsNewName()
		{
			// Plain text is saved as UTF-16, and the saved file stays locked. Saving the same
			// folio again as rich text replaces its old path in FolioList instead of adding a
			// second one.
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "saved words");
			string strFile = Path.Combine(strFolder, "saved.txt");
			Assert.True(folio.SaveFile(strFile, DocDataType.TITEXTFILE));
			Assert.Equal("saved words", File.ReadAllText(strFile, Encoding.Unicode));
			Assert.Equal(NoteFolioUtils.CompactPath(strFile, 30), folio.Text);
			Assert.Contains(strFile, mainWindow.FolioList.ToArray());
			Assert.Throws<IOException>(() => File.Open(strFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None));

			string strRtf = Path.Combine(strFolder, "saved.rtf");
			Assert.True(folio.SaveFile(strRtf, DocDataType.TIRICHEDITFILE));
			Assert.StartsWith(@"{\rtf1", File.ReadAllText(strRtf));
			Assert.Equal(new object[] { strRtf }, mainWindow.FolioList.ToArray());
		}

		[Fact]
		public void SaveAsAsksForTheFileInTheSaveDialog()
		{
			// The dialog opens on filter 5, the plain-text filter in the order
			// FileTypesMatchTheSaveFiltersBothWays checks, and the saved file becomes MRU file0.
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "saved as");
			string strFile = Path.Combine(strFolder, "chosen.txt");
			using (new Dialogs(form =>
			{
				Assert.Equal(5, Ui.Field<SaveFileDialog>(folio, "_sfd").FilterIndex);
				Ui.SaveDialogFile(form, strFile);
			}))
				Ui.Menu(mainWindow, "_mnuSaveAs");
			Assert.Equal("saved as", File.ReadAllText(strFile, Encoding.Unicode));
			Assert.Equal(strFile, Registry.CurrentUser.OpenSubKey(_frmMainWindow.strRegistryPath + "\\MRU").GetValue("file0"));
		}

		[Fact]
		public void TheSaveDialogRefusesAnExtensionThatIsNotTheFiltersType()
		{
			// Filter 1 is .8xv, so a .txt name is refused.
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "text");
			Dialogs dialogs;
			using (dialogs = new Dialogs())
				Assert.False(Ui.SaveDialogAccepts(folio, 1, Path.Combine(strFolder, "notes.txt")));
			Assert.Equal(new[] { "Invalid File Extension." }, dialogs.Shown);
		}

		[Fact]
		public void CloseAsksToSaveAndCancelStopsCloseAllAndExit()
		{
			// Answers run in order. CloseAll asks about each unsaved document: No discards File1,
			// and Cancel on File2 stops it, so it returns false with boolCancelAll set. Exit then
			// stops at its first question, leaving both windows. The last exit answers Yes for
			// File2, fills in the save dialog, answers No for File3 and disposes the window.
			_frmFolio first = NewFolio(DocDataType.TITEXTFILE, "changed");
			_frmFolio second = NewFolio(DocDataType.TITEXTFILE, "changed too");
			Dialogs dialogs;
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.No), Dialogs.Press(DialogResult.Cancel)))
				Assert.False(mainWindow.CloseAll());
			Assert.Equal(new[] { "Save Changes to File1?", "Save Changes to File2?" }, dialogs.Shown);
			Assert.True(mainWindow.boolCancelAll);
			Assert.Single(mainWindow.MdiChildren);

			NewFolio(DocDataType.TITEXTFILE, "third");
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.Cancel)))
				Ui.Menu(mainWindow, "_mnuExit");
			Assert.Equal(new[] { "Save Changes to File2?" }, dialogs.Shown);
			Assert.Equal(2, mainWindow.MdiChildren.Length);

			string strFile = Path.Combine(strFolder, "kept.txt");
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.Yes), form => Ui.SaveDialogFile(form, strFile), Dialogs.Press(DialogResult.No)))
				Ui.Menu(mainWindow, "_mnuExit");
			// Mono's save dialog is a form with no name.
			Assert.Equal(new[] { "Save Changes to File2?", "", "Save Changes to File3?" }, dialogs.Shown);
			Assert.Equal("changed too", File.ReadAllText(strFile, Encoding.Unicode));
			Assert.True(mainWindow.IsDisposed);
		}

		[Fact]
		public void CutDeleteAndPasteAreUndoneOnce()
		{
			// Undo is one step deep: once the cut of lo is undone, nothing is left to undo.
			// Pasting " big" at position 11 leaves the caret at 11 + 4 = 15, and an empty
			// clipboard pastes nothing.
			_frmFolio folio = NewFolio(DocDataType.TIRICHEDITFILE, "hello world");
			RichTextBox editor = Ui.Editor(folio);
			editor.Select(3, 2);
			folio.CutText();
			Assert.Equal("hel world", editor.Text);
			Assert.True(folio.UndoPossible());
			folio.UndoLastAction();
			Assert.Equal("hello world", editor.Text);
			Assert.False(folio.UndoPossible());

			editor.Select(5, 6);
			folio.ClearText();
			Assert.Equal("hello", editor.Text);
			folio.UndoLastAction();
			Assert.Equal("hello world", editor.Text);

			Clipboard.SetText(" big");
			editor.Select(11, 0);
			folio.PasteText();
			Assert.Equal("hello world big", editor.Text);
			Assert.Equal(15, editor.SelectionStart);
			folio.UndoLastAction();
			Assert.Equal("hello world", editor.Text);

			Clipboard.Clear();
			folio.PasteText();
			Assert.Equal("hello world", editor.Text);
		}

		[Fact]
		public void FindRemembersTheSearchAndReplaceAllReplacesEachHit()
		{
			// In "cat dog Cat cat" the first find hits 0, and the next skips Cat at 8 to land on
			// 12, so this search matches case. The find after the last hit raises one question,
			// answered No. ReplaceAllText with its arguments also changes Cat, and one undo
			// reverts only the last replacement.
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "cat dog Cat cat");
			RichTextBox editor = Ui.Editor(folio);
			folio.FindTextFunc("cat", false, true);
			Assert.Equal(0, editor.SelectionStart);
			folio.FindNextfrm();
			Assert.Equal(12, editor.SelectionStart);
			Dialogs dialogs;
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.No)))
				folio.FindNextfrm();
			Assert.Single(dialogs.Shown);

			folio.ReplaceAllText("cat", "fox", true, false);
			Assert.Equal("fox dog fox fox", editor.Text);
			folio.UndoLastAction();
			Assert.Equal("fox dog fox cat", editor.Text);

			// With both flags set, the remembered search matches case and whole words, so Replace
			// All changes only the two lower-case cat words and leaves Cat, CAT and concat. With
			// the search text emptied, Replace All and Replace change nothing.
			editor.Text = "Cat cat CAT cat concat";
			folio.FindTextFunc("cat", true, true);
			using (new Dialogs(form =>
			{
				Ui.Find<TextBox>(form, "_txtReplace").Text = "dog";
				Ui.Find<Button>(form, "_btnReplaceAll").PerformClick();
				Ui.Find<TextBox>(form, "_txtFindString").Text = "";
				Ui.Find<Button>(form, "_btnReplaceAll").PerformClick();
				Ui.Find<Button>(form, "_btnReplace").PerformClick();
				form.Close();
			}))
				Ui.Menu(mainWindow, "_mnuReplace");
			Assert.Equal("Cat dog CAT dog concat", editor.Text);
		}

		[Fact]
		public void NotesAreAddedRemovedDuplicatedSplitAndVisitedInA68KFolio()
		{
			// Trace: duplicating gives two "one two" notes with the copy selected, and splitting
			// at the selection "two" leaves "one " and adds "two" as a third note. Moving next
			// from the last note wraps to note 0, and moving back from note 0 wraps to the last.
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, "one two");
			TabControl tabs = Ui.Find<TabControl>(folio, "_tbfolioCtrl");
			RichTextBox editor = Ui.Editor(folio);
			folio.DuplicateNote();
			Assert.Equal(2, folio.NoteCount());
			Assert.Equal("one two", editor.Text);
			editor.Select(4, 3);
			folio.SplitNotes();
			Assert.Equal(3, folio.NoteCount());
			Assert.Equal("two", editor.Text);
			folio.MoveToNextNote();
			Assert.Equal(0, tabs.SelectedIndex);
			Assert.Equal("one two", editor.Text);
			folio.MoveToPreviousNote();
			Assert.Equal("two", editor.Text);
			folio.MoveToPreviousNote();
			Assert.Equal("one ", editor.Text);

			// With boolDELETENote at 1, removal asks first and No keeps the note. At 0 it removes
			// the selected note without asking and renumbers the tabs, and moving away stores the
			// edited text in the tab's Tag.
			mainWindow.boolDELETENote = 1;
			using (new Dialogs(Dialogs.Press(DialogResult.No)))
				folio.RemoveNote();
			Assert.Equal(3, folio.NoteCount());
			mainWindow.boolDELETENote = 0;
			folio.RemoveNote();
			Assert.Equal(new[] { "1...", "2..." }, new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text });
			Assert.Equal("two", editor.Text);
			editor.Text = "three";
			folio.MoveToNextNote();
			Assert.Equal(new[] { "one two", "three" }, new[] { tabs.TabPages[0].Tag, tabs.TabPages[1].Tag });
		}

		[Fact]
		public void ReorderSwapsNotesAndMergeJoinsTheChosenNotes()
		{
			// Moving the first entry up swaps it with the last, so beta, gamma, alpha becomes
			// alpha, gamma, beta; moving gamma down then gives alpha, beta, gamma. The moves stay
			// after Cancel. Merging the first two notes joins them directly, so the trailing space
			// of "alpha " gives "alpha beta".
			_frmFolio folio = NewFolio(DocDataType.TI92PAPPVAR, "beta", "gamma", "alpha ");
			TabControl tabs = Ui.Find<TabControl>(folio, "_tbfolioCtrl");
			using (new Dialogs(form =>
			{
				ListBox notes = Ui.Find<ListBox>(form, "_lstBoxSelect");
				notes.SelectedIndex = 0;
				Ui.Find<Button>(form, "_btnMoveUp").PerformClick();
				notes.SelectedIndex = 1;
				Ui.Find<Button>(form, "_btnMoveDown").PerformClick();
				Ui.Find<Button>(form, "_btnCancel").PerformClick();
			}))
				folio.ReorderNotes();
			Assert.Equal(new[] { "alpha ", "beta", "gamma" }, new[] { tabs.TabPages[0].Tag, tabs.TabPages[1].Tag, tabs.TabPages[2].Tag });
			Assert.Equal("gamma", Ui.Editor(folio).Text);

			tabs.SelectedIndex = 0;
			using (new Dialogs(form =>
			{
				ListBox notes = Ui.Find<ListBox>(form, "_lstBoxSelect");
				notes.SetSelected(0, true);
				notes.SetSelected(1, true);
				Ui.Find<Button>(form, "_btnGo").PerformClick();
			}))
				folio.MergeNotes();
			Assert.Equal(2, folio.NoteCount());
			Assert.Equal("alpha beta", Ui.Editor(folio).Text);

			// A tab strip with no notes opens each notes dialog with nothing selected.
			foreach (Form dialog in new Form[] { new _frmReorderNotes(new NoteFolioTabCtrl()), new _frmSelectNotes(new NoteFolioTabCtrl()), new _frmMergeReorderNotes(new NoteFolioTabCtrl()) })
				using (new Dialogs())
					dialog.ShowDialog();
		}

		[Fact]
		public void OptionsSetTheMemoryTheDeleteQuestionAndTheFolder()
		{
			// The options dialog sets archive memory, turns the delete question off and sets the
			// data folder, which the preferences object returns with a trailing directory
			// separator.
			_frmFolio folio = NewFolio(DocDataType.TI83PAPPVAR, "");
			using (new Dialogs(form =>
			{
				Ui.Find<RadioButton>(form, "_rbArchive").Checked = true;
				Ui.Find<CheckBox>(form, "_cboxDelete").Checked = false;
				Ui.Find<TextBox>(form, "_txtApplicationData").Text = strFolder;
				Ui.Find<Button>(form, "_btnOk").PerformClick();
			}))
				Ui.Menu(mainWindow, "_mnuOptions");
			Assert.Equal(1, mainWindow.boolMEMArchive);
			Assert.Equal(0, mainWindow.boolDELETENote);
			Assert.Equal(strFolder, mainWindow.strDirPath);
			Assert.Equal(128u, folio.GetMemType());
			Assert.Equal("Archive", folio.GetMemTypeString());
			string strPath = null;
			new TIPREFERENCESLib.PreferClass().get_UserdataPath(ref strPath);
			Assert.Equal(strFolder + Path.DirectorySeparatorChar, strPath);
		}

		[Fact]
		public void AboutShowsTheVersionFromTheRegistry()
		{
			Registry.LocalMachine.CreateSubKey(@"Software\CalteZa\TI NoteFolio Creator").SetValue("CurrentVersion", "9.8.7");
			string strShown = null;
			using (new Dialogs(form => { strShown = Ui.Find<Label>(form, "_lblVersion").Text; form.Close(); }))
				Ui.Menu(mainWindow, "_mnuAbout");
			Assert.Equal("9.8.7", strShown);
		}

		[Fact]
		public void WindowMenuCascadesTheDocuments()
		{
			_frmFolio first = NewFolio(DocDataType.TITEXTFILE, "");
			_frmFolio second = NewFolio(DocDataType.TITEXTFILE, "");
			second.Location = first.Location;
			Ui.Menu(mainWindow, "_mnuCascade");
			Assert.NotEqual(first.Location, second.Location);
		}

		[Fact]
		public void FileTypesMatchTheSaveFiltersBothWays()
		{
			// Filter indexes 1 to 7 follow the extensions array, and upper-case extensions still
			// match. Only the last extension counts, and a bare .txt with no name is unknown.
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "");
			string[] extensions = { ".8xv", ".89y", ".9xy", ".v2y", ".txt", ".rtf", ".doc" };
			for (int i = 0; i < extensions.Length; i++)
			{
				DocDataType type = folio.GetFileType("/tmp/Name" + extensions[i].ToUpper());
				Assert.Equal(folio.GetTypeFromFilter(i + 1), type);
			}
			Assert.Equal(DocDataType.TIUNKNOWN, folio.GetFileType("/tmp/a.txt.bak"));
			Assert.Equal(DocDataType.TIUNKNOWN, folio.GetFileType(".txt"));
		}

		[Fact]
		public void CompactPathShortensLongPathsAroundTheFileName()
		{
			// A short path comes back unchanged. The long one is cut to 29 characters, under the
			// 30 asked for, and ends with .../ and the file name; a 261-character path throws.
			Assert.Equal("/tmp/a.txt", NoteFolioUtils.CompactPath("/tmp/a.txt", 30));
			string strShort = NoteFolioUtils.CompactPath("/home/someone/documents/calculator/notes/chemistry.89y", 30);
			Assert.Equal(29, strShort.Length);
			Assert.EndsWith(".../chemistry.89y", strShort);
			Assert.Throws<ArgumentOutOfRangeException>(() => NoteFolioUtils.CompactPath(new string('a', 261), 30));
		}
	}
}
