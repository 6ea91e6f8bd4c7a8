/*
 * Calculator folios and Word documents: open, save, insert and size, through the folio window and
 * the stand-in converter, file manager and variable component.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LormeRio.Stubs;
using NordeRio;
using Xunit;

namespace LormeRio.Tests
{
	/// <summary>
	/// Round-trips documents through save and open and checks what the user is shown. Folios come
	/// from the inherited NewFolio helper, and files go to the shared strFolder.
	/// mainWindow.OpenFile reads them back, while Notes and Ui.Editor expose the tab texts and the
	/// editor. Each Dialogs block answers, in order, the dialogs raised inside it and records what
	/// they showed.
	/// </summary>
	public class ConversionTests : WindowTests
	{
		/// <summary>
		/// SetCurrentText runs before the tab Tags are read, so text still in the editor counts as
		/// the selected note's.
		/// </summary>
		static string[] Notes(_frmFolio folio)
		{
			folio.SetCurrentText();
			return Ui.Find<TabControl>(folio, "_tbfolioCtrl").TabPages.Cast<TabPage>().Select(page => (string)page.Tag).ToArray();
		}

		/// <summary>
		/// Closing first matters: OpenFile on a path that is already open returns the same window,
		/// so the file would not be read again.
		/// </summary>
		_frmFolio Reopen(_frmFolio folio, string strFile)
		{
			folio.Close();
			return mainWindow.OpenFile(strFile);
		}

		[Fact]
		public void FoliosOfEachFamilyOpenAgainWithTheSameNotes()
		{
			// The arrays run in step: types[i] is saved as extensions[i] and reopened, and it must
			// show the same three notes with the first one in the editor.
			string[] notes = { "Atoms are small.", "Moles: 6.02e23", "Last note" };
			DocDataType[] types = { DocDataType.TI89APPVAR, DocDataType.TI92PAPPVAR, DocDataType.TIVOYAGE200APPVAR };
			string[] extensions = { ".89y", ".9xy", ".v2y" };
			for (int i = 0; i < types.Length; i++)
			{
				string strFile = Path.Combine(strFolder, "chem" + extensions[i]);
				_frmFolio folio = NewFolio(types[i], notes);
				Assert.True(folio.SaveFile(strFile, types[i]));
				_frmFolio opened = Reopen(folio, strFile);
				Assert.Equal(notes, Notes(opened));
				Assert.Equal(notes[0], Ui.Editor(opened).Text);
			}

			// The 83 family file is text whose header line carries the file name one upper-cased
			// as ONE.
			string str83File = Path.Combine(strFolder, "one.8xv");
			Assert.True(NewFolio(DocDataType.TI83PAPPVAR, "One note only").SaveFile(str83File, DocDataType.TI83PAPPVAR));
			Assert.StartsWith("**TI83F* NoteFolio ONE\n", File.ReadAllText(str83File));
			Assert.Equal("One note only", Ui.Editor(mainWindow.OpenFile(str83File)).Text);
		}

		[Fact]
		public void ADocumentOfAGroupRegistersTheSavedFileWithTheGroup()
		{
			// The group file starts empty and must list the saved path exactly once after the
			// save; the title follows the compacted strGroupFilePath rather than strFile.
			string strGroup = Path.Combine(strFolder, "class.tig");
			File.WriteAllText(strGroup, "");
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, "grouped");
			folio.IsGroup = true;
			folio.strGroupFilePath = Path.Combine(strGroup, "notes.89y");
			string strFile = Path.Combine(strFolder, "notes.89y");
			Assert.True(folio.SaveFile(strFile, DocDataType.TI89APPVAR));
			Assert.Equal(new[] { strFile }, File.ReadAllLines(strGroup));
			Assert.Equal(NoteFolioUtils.CompactPath(folio.strGroupFilePath, 30), folio.Text);
		}

		[Fact]
		public void WordDocumentsAreWrittenAndReadThroughLibreOffice()
		{
			// Reading the .doc back may add trailing line breaks, so they are trimmed before the
			// text is compared.
			string strFile = Path.Combine(strFolder, "essay.doc");
			_frmFolio folio = NewFolio(DocDataType.TITEXTFILE, "First line\nSecond line");
			Assert.True(folio.SaveFile(strFile, DocDataType.TIWORDDOC));
			Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(strFile).Take(4).ToArray());
			Assert.Equal("First line\nSecond line", Ui.Editor(Reopen(folio, strFile)).Text.TrimEnd('\n'));
		}

		[Fact]
		public void AnApplicationVariableThatIsNotAFolioIsRefused()
		{
			// A variable file with a foreign creator is refused once its message is answered No,
			// and a file that is not a variable file is refused as corrupt; neither leaves a
			// window open.
			string strOther = Path.Combine(strFolder, "game.8xv");
			AppVarFile.Write(strOther, 0, "Game", "GAME", "level 3");
			string strCorrupt = Ui.WriteFile(strFolder, "broken.89y", "not a variable");
			Dialogs dialogs;
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.No)))
			{
				Assert.Null(mainWindow.OpenFile(strOther));
				Assert.Null(mainWindow.OpenFile(strCorrupt));
			}
			Assert.StartsWith(strOther + " is not a NoteFolio AppVar.", dialogs.Shown[0]);
			Assert.Equal("The file is corrupt or not a valid NoteFolio File", dialogs.Shown[1]);
			Assert.Empty(mainWindow.MdiChildren);
		}

		[Fact]
		public void TheSaveDialogOffersTheCorrectedCalculatorName()
		{
			// Filter 2 is .89y. The typed name My Notes 2 becomes mynotes2, with spaces dropped
			// and letters lower-cased, and that name replaces the dialog's FileName.
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, "notes");
			Dialogs dialogs;
			using (dialogs = new Dialogs(Dialogs.Press(DialogResult.OK)))
				Assert.True(Ui.SaveDialogAccepts(folio, 2, Path.Combine(strFolder, "My Notes 2.89y")));
			Assert.Contains("\"mynotes2\"", dialogs.Shown[0]);
			Assert.Equal(Path.Combine(strFolder, "mynotes2.89y"), Ui.Field<SaveFileDialog>(folio, "_sfd").FileName);
		}

		[Fact]
		public void AFolioPastTheDeviceLimitIsNotSaved()
		{
			// 21000 characters overrun the 83 family: SaveFile returns false, shows only the
			// overflow estimate and writes nothing, yet the same text fits the 68K type and plain
			// text.
			_frmFolio folio = NewFolio(DocDataType.TI83PAPPVAR, new string('x', 21000));
			Dialogs dialogs;
			using (dialogs = new Dialogs())
				Assert.False(folio.SaveFile(Path.Combine(strFolder, "big.8xv"), DocDataType.TI83PAPPVAR));
			Assert.Equal(new[] { "File Size Exceeds by approximately 540 characters or 4 lines for the target device." }, dialogs.Shown);
			Assert.False(File.Exists(Path.Combine(strFolder, "big.8xv")));

			long longDifference;
			int intLines;
			Assert.True(folio.ValidateFileSize(DocDataType.TI89APPVAR, out longDifference, out intLines));
			Assert.True(folio.ValidateFileSize(DocDataType.TITEXTFILE, out longDifference, out intLines));
			Assert.False(folio.ValidateFileSize(DocDataType.TIUNKNOWN, out longDifference, out intLines));
		}

		[Fact]
		public void AMultiNoteFolioSavedForThe83FamilyGoesToOneFileOrOneFilePerNote()
		{
			// Choosing _rbMultiFile writes one file per note, named from the first seven
			// characters of the base name plus the note index: Chemistry gives Chemist0.8xv to
			// Chemist2.8xv, and Bio gives Bio0.8xv to Bio2.8xv. The folio keeps its own type.
			string[] notes = { "first", "second", "third" };
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, notes);
			foreach (string strBase in new[] { "Chemistry", "Bio" })
			{
				using (new Dialogs(form => { Ui.Find<RadioButton>(form, "_rbMultiFile").Checked = true; Ui.Find<Button>(form, "_btnOk").PerformClick(); }))
					Assert.True(folio.SaveFile(Path.Combine(strFolder, strBase + ".8xv"), DocDataType.TI83PAPPVAR));
				string strName = strBase.Substring(0, Math.Min(strBase.Length, 7));
				for (int i = 0; i < notes.Length; i++)
				{
					Assert.True(File.Exists(Path.Combine(strFolder, strName + i + ".8xv")));
					Assert.Equal(notes[i], Ui.Editor(mainWindow.OpenFile(Path.Combine(strFolder, strName + i + ".8xv"))).Text);
				}
			}
			Assert.Equal(DocDataType.TI89APPVAR, folio._FDformData.DDTFolioType);

			// Left as it opens, the dialog joins all notes in one file with seven-dash lines
			// between them.
			string strJoined = Path.Combine(strFolder, "joined.8xv");
			using (new Dialogs(Dialogs.Click("_btnOk")))
				Assert.True(folio.SaveFile(strJoined, DocDataType.TI83PAPPVAR));
			Assert.Equal("first\n-------\nsecond\n-------\nthird", Ui.Editor(mainWindow.OpenFile(strJoined)).Text);
		}

		[Fact]
		public void InsertedFilesJoinTheDocumentByItsKind()
		{
			// A single-note document takes the inserted folio's notes into its text with a
			// six-dash line between them and appends plain text as is; a 68K folio gets each note
			// as a new tab.
			string strFolio = Path.Combine(strFolder, "two.89y");
			Assert.True(NewFolio(DocDataType.TI89APPVAR, "red", "blue").SaveFile(strFolio, DocDataType.TI89APPVAR));
			string strText = Ui.WriteFile(strFolder, "plain.txt", " and text");

			_frmFolio single = NewFolio(DocDataType.TI83PAPPVAR, "start ");
			InsertFile(single, strFolio);
			Assert.Equal("start red\n------\nblue", Ui.Editor(single).Text);
			InsertFile(single, strText);
			Assert.Equal("start red\n------\nblue and text", Ui.Editor(single).Text);

			_frmFolio many = NewFolio(DocDataType.TI92PAPPVAR, "green");
			InsertFile(many, strFolio);
			Assert.Equal(new[] { "green", "red", "blue" }, Notes(many));

			// A ~$open.doc file beside the document makes the insert fail with
			// ERR_CONVERT_WORD_DOC, which is the second dialog after the file dialog, and the
			// folio stays at three notes.
			string strDoc = Path.Combine(strFolder, "open.doc");
			File.WriteAllText(strDoc, "x");
			File.WriteAllText(Path.Combine(strFolder, "~$open.doc"), "owner");
			Dialogs dialogs;
			using (dialogs = new Dialogs(form => Ui.SaveDialogFile(form, strDoc)))
				Ui.Menu(mainWindow, "_mnuInsertFile");
			Assert.Equal(NoteFolioUtils.LoadString("ERR_CONVERT_WORD_DOC"), dialogs.Shown[1]);
			Assert.Equal(3, many.NoteCount());
		}

		void InsertFile(_frmFolio folio, string strFile)
		{
			using (new Dialogs(form => Ui.SaveDialogFile(form, strFile)))
				Ui.Menu(mainWindow, "_mnuInsertFile");
		}

		[Fact]
		public void TheSizeDialogShowsTheEstimateForEachDevice()
		{
			// One 980-character note plus a one-character note: the menu names run in step with
			// the arrays, and the 83 family entries report 1.035 KB where the 68K entries report
			// 1.019 KB.
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, new string('y', 980), "z");
			string[] devices = { "TI-83 Plus / TI-83 Plus Silver Edition", "TI-84 Plus Family", "TI-89 Family", "TI-92 Plus", "Voyage 200" };
			string[] sizes = { "1.035", "1.035", "1.019", "1.019", "1.019" };
			string[] limits = { "20.48", "20.48", "65.5", "65.5", "65.5" };
			for (int i = 0; i < devices.Length; i++)
			{
				string strShown = null;
				using (new Dialogs(form => { form.Refresh(); strShown = Ui.Find<Label>(form, "_labelHeading").Text; form.Close(); }))
					Ui.Menu(mainWindow, new[] { "_mnuSize83", "_mnuSize84", "_mnuSize89", "_mnuSize92", "_mnuSizeV200" }[i]);
				Assert.Equal("On " + devices[i] + " this Folio will be  " + sizes[i] + " KB. " + devices[i] + " supports a maximum folio size of  " + limits[i] + " KB.", strShown);
			}
		}

		[Fact]
		public void DeviceTypesComeFromTheModelNameOrElseTheExtension()
		{
			// A given model name decides, even against a matching extension, and an unsupported
			// one yields unknown. With no model the extension decides, in either letter case, and
			// only the last extension counts.
			Assert.Equal(TIDEVICETYPE.DEVICE_TYPE_83PLUS_USB, NoteFolioUtils.GetTIDeviceType("TI-84P", "x.89y"));
			Assert.Equal(TIDEVICETYPE.DEVICE_TYPE_89_USB, NoteFolioUtils.GetTIDeviceType("TI-89T", null));
			Assert.Equal(TIDEVICETYPE.DEVICE_TYPE_UNKNOWN, NoteFolioUtils.GetTIDeviceType("TI-85", "x.89y"));
			Assert.Equal(TIDEVICETYPE.DEVICE_TYPE_92AMS, NoteFolioUtils.GetTIDeviceType(null, "/tmp/A.V2Y"));
			Assert.Equal(TIDEVICETYPE.DEVICE_TYPE_UNKNOWN, NoteFolioUtils.GetTIDeviceType(null, "/tmp/a.8xv.bak"));
			// An application-variable type picks the extension itself. TIUNKNOWN falls back to the
			// model, and plain text with an unsupported model gives an empty string.
			Assert.Equal("9xy", NoteFolioUtils.ExtensionFromDocumentType("TI-89", DocDataType.TI92PAPPVAR));
			Assert.Equal("8xv", NoteFolioUtils.ExtensionFromDocumentType("TI-84PSE", DocDataType.TIUNKNOWN));
			Assert.Equal("", NoteFolioUtils.ExtensionFromDocumentType("TI-85", DocDataType.TITEXTFILE));
			Assert.Equal(DocDataType.TI83PAPPVAR, NoteFolioUtils.GetDocDataType(TIDEVICETYPE.DEVICE_TYPE_83PLUS_USB));
		}
	}
}
