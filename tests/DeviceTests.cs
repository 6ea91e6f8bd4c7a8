/*
 * The calculator and the classroom: send, select, fetch, through the folio window and
 * NoteFolioUtils, against the calculator and classroom folders of the stand-ins.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LormeRio.Stubs;
using Xunit;

namespace LormeRio.Tests
{
	/// <summary>
	/// Checks sending to and fetching from a calculator and sending to a classroom, each backed by
	/// a folder. The constructor names both folders through environment variables before making the
	/// main window and writes the calculator's model as a one-line model file; Model rewrites that
	/// file mid-test to switch calculators. Sent variables land in a RAM or Archive subfolder, and
	/// Variable or Read decodes them back to their text. Dispose clears both variables so no other
	/// test finds these folders.
	/// </summary>
	public class DeviceTests : IDisposable
	{
		readonly string strCalculator = Ui.NewFolder();
		readonly string strClassroom = Ui.NewFolder();
		readonly _frmMainWindow mainWindow;

		public DeviceTests()
		{
			Environment.SetEnvironmentVariable(Calculator.FolderSetting, strCalculator);
			Environment.SetEnvironmentVariable(NAVTRANSFERLib.NavTransClass.FolderSetting, strClassroom);
			mainWindow = Ui.MainWindow();
			Model("TI-89");
		}

		public void Dispose()
		{
			mainWindow.Dispose();
			Environment.SetEnvironmentVariable(Calculator.FolderSetting, null);
			Environment.SetEnvironmentVariable(NAVTRANSFERLib.NavTransClass.FolderSetting, null);
		}

		void Model(string strModel)
		{
			File.WriteAllText(Path.Combine(strCalculator, "model"), strModel + "\n");
		}

		_frmFolio NewFolio(DocDataType type, params string[] notes)
		{
			return Ui.NewFolio(mainWindow, type, notes);
		}

		static Action<Form> Name(string strName)
		{
			return form => { Ui.Find<TextBox>(form, "_txtAppVarName").Text = strName; Ui.Find<Button>(form, "_btnOk").PerformClick(); };
		}

		/// <summary>
		/// strMemory is the memory subfolder, RAM or Archive, which follows
		/// mainWindow.boolMEMArchive at the time of sending.
		/// </summary>
		string Variable(string strMemory, string strFile)
		{
			int intFamily;
			string strCreator, strVarName;
			return AppVarFile.Read(Path.Combine(strCalculator, strMemory, strFile), out intFamily, out strCreator, out strVarName);
		}

		[Fact]
		public void A68KFolioGoesToA68KCalculatorAsOneVariableWithNoteBreaks()
		{
			// A new 68K folio offers untitled as its name. Its notes are joined by the note-break
			// line into chem.89y in RAM, and the main window is enabled again afterwards.
			_frmFolio folio = NewFolio(DocDataType.TI89APPVAR, "Atoms", "Moles");
			string strOffered = null;
			using (new Dialogs(form => { strOffered = Ui.Find<TextBox>(form, "_txtAppVarName").Text; Name("chem")(form); }))
				folio.SendToDevice();
			Assert.Equal("untitled", strOffered);
			Assert.Equal("Atoms\n==========(Note Break)==========>>\nMoles", Variable("RAM", "chem.89y"));
			Assert.True(mainWindow.Enabled);
		}

		[Fact]
		public void NotesGoToAn83CalculatorJoinedOrOneVariableEach()
		{
			// On an 83 family model, names are upper-cased. A joined send cuts the name to eight
			// characters (Chemistry to CHEMISTR), while one variable per note takes seven plus the
			// note index (CHEMIST0, CHEMIST1). Setting boolMEMArchive to 1 moves the variables to
			// Archive, and the model string TI-84 still sends .8xv.
			Model("TI-84P");
			_frmFolio folio = NewFolio(DocDataType.TI92PAPPVAR, "first", "second");
			using (new Dialogs(form => { Ui.Find<TextBox>(form, "_txtAppVarName").Text = "Chemistry"; Ui.Find<Button>(form, "_btnOk").PerformClick(); }))
				folio.SendToDevice();
			Assert.Equal("first\n-------\nsecond", Variable("RAM", "CHEMISTR.8xv"));

			mainWindow.boolMEMArchive = 1;
			using (new Dialogs(form =>
			{
				Ui.Find<TextBox>(form, "_txtAppVarName").Text = "Chemistry";
				Ui.Find<RadioButton>(form, "_rbMulti").Checked = true;
				Ui.Find<Button>(form, "_btnOk").PerformClick();
			}))
				folio.SendToDevice();
			Assert.Equal("first", Variable("Archive", "CHEMIST0.8xv"));
			Assert.Equal("second", Variable("Archive", "CHEMIST1.8xv"));

			Model("TI-84");
			using (new Dialogs(Name("Bio")))
				folio.SendToDevice();
			Assert.Equal("first\n-------\nsecond", Variable("Archive", "BIO.8xv"));
		}

		[Fact]
		public void ATextDocumentGoesAsOneVariableWithTheSavedNameAndANewFolioIsUntitled()
		{
			// The offered name is the saved file name without its extension. For the variable the
			// space is dropped and the rest is upper-cased and cut to eight characters, giving
			// PHYSICSN. A new 83 family folio defaults to UNTITLED, in upper case unlike the 68K
			// default.
			Model("TI-83P");
			string strFile = Ui.WriteFile(Ui.NewFolder(), "Physics notes.txt", "F = m a");
			_frmFolio folio = mainWindow.OpenFile(strFile);
			string strOffered = null;
			using (new Dialogs(form => { strOffered = Ui.Find<TextBox>(form, "_txtAppVarName").Text; Ui.Find<Button>(form, "_btnOk").PerformClick(); }))
				folio.SendToDevice();
			Assert.Equal("Physics notes", strOffered);
			Assert.Equal("F = m a", Variable("RAM", "PHYSICSN.8xv"));
			Assert.Equal("UNTITLED", NoteFolioUtils.GenerateDefaultName(NewFolio(DocDataType.TI83PAPPVAR), DocDataType.TI83PAPPVAR));
		}

		[Fact]
		public void EachFailedSendSaysWhyAndFreesTheDevice()
		{
			// Each failure raises exactly one message: an unsupported model, text too large for
			// the 83 family, and an empty calculator folder with no model file, after which the
			// main window is enabled again.
			_frmFolio folio = NewFolio(DocDataType.TI83PAPPVAR, "short");
			Dialogs dialogs;
			Model("TI-85");
			using (dialogs = new Dialogs())
				folio.SendToDevice();
			Assert.Equal(new[] { NoteFolioUtils.LoadString("ERR_SUPPORT") }, dialogs.Shown);

			Model("TI-83P");
			Ui.Editor(folio).Text = new string('n', 20500);
			using (dialogs = new Dialogs())
				folio.SendToDevice();
			Assert.Equal(new[] { NoteFolioUtils.LoadString("ERR_TEXT_BIG") }, dialogs.Shown);

			Environment.SetEnvironmentVariable(Calculator.FolderSetting, Ui.NewFolder());
			using (dialogs = new Dialogs())
				folio.SendToDevice();
			Assert.Equal(new[] { "No calculator was found. Connect a calculator and try again." }, dialogs.Shown);
			Assert.True(mainWindow.Enabled);

			// The holder thread takes the device mutex and keeps it for six seconds, and the 200
			// ms pause lets it do so before the send, which must give up with ERR_COM_BUSY. The
			// lock and unlock run on the same thread, and afterwards the mutex can be taken again.
			Thread holder = new Thread(() => { NoteFolioUtils.LockDeviceMutex(); Thread.Sleep(6000); NoteFolioUtils.UnlockDeviceMutex(); });
			holder.Start();
			Thread.Sleep(200);
			using (dialogs = new Dialogs())
				folio.SendToDevice();
			holder.Join();
			Assert.Equal(new[] { NoteFolioUtils.LoadString("ERR_COM_BUSY") }, dialogs.Shown);
			Assert.True(NoteFolioUtils.LockDeviceMutex());
			NoteFolioUtils.UnlockDeviceMutex();
		}

		[Fact]
		public void SelectDeviceFindsTheCalculatorAndFreesIt()
		{
			// DetectCalc reports the model from the model file. With the folder setting cleared it
			// returns null and sets the model to an empty string, not null.
			Assert.True(NoteFolioUtils.SelectDevice(mainWindow));
			Assert.True(mainWindow.Enabled);
			string strModel;
			Assert.NotNull(NoteFolioUtils.DetectCalc(mainWindow, out strModel));
			Assert.Equal("TI-89", strModel);
			Environment.SetEnvironmentVariable(Calculator.FolderSetting, null);
			using (new Dialogs())
				Assert.Null(NoteFolioUtils.DetectCalc(mainWindow, out strModel));
			Assert.Equal("", strModel);
		}

		[Fact]
		public void SendToClassCopiesTheVariableToTheClassroom()
		{
			// Classroom names are kept exactly as typed, & and quote included, with no
			// upper-casing or cutting, and go to a Ram subfolder. With boolMEMArchive at 1, a
			// TIVOYAGE200APPVAR folio goes to Archive as .89y with note breaks.
			Assert.True(mainWindow.boolIfNavTransfer);
			_frmFolio folio = NewFolio(DocDataType.TI83PAPPVAR, "homework");
			using (new Dialogs(Name("HW&\"1")))
				folio.SendToClass();
			Assert.Equal("homework", Read(Path.Combine(strClassroom, "Ram", "HW&\"1.8xv")));

			mainWindow.boolMEMArchive = 1;
			_frmFolio many = NewFolio(DocDataType.TIVOYAGE200APPVAR, "a", "b");
			using (new Dialogs(Name("unit")))
				many.SendToClass();
			Assert.Equal("a\n==========(Note Break)==========>>\nb", Read(Path.Combine(strClassroom, "Archive", "unit.89y")));
		}

		static string Read(string strFile)
		{
			int intFamily;
			string strCreator, strVarName;
			return AppVarFile.Read(strFile, out intFamily, out strCreator, out strVarName);
		}

		[Fact]
		public void VariablesFetchedFromTheCalculatorOpenAsNewModifiedDocuments()
		{
			// The variable is fetched by name from the calculator's Archive folder into a device
			// edit path, and GetDataFromVar returns the file's exact bytes. Once opened, it splits
			// at the note break into two notes and counts as both new and modified; an unknown
			// name makes the fetch fail.
			Directory.CreateDirectory(Path.Combine(strCalculator, "Archive"));
			AppVarFile.Write(Path.Combine(strCalculator, "Archive", "bio.89y"), 1, AppVarFile.FolioCreator, "bio", "cells\n==========(Note Break)==========>>\ngenes");
			TIVARLib.TIVarClass var = new TIVARLib.TIVarClass();
			var.Name = "bio";
			ArrayList paths = new ArrayList();
			Assert.True(NoteFolioUtils.GetVarsFromDevice(mainWindow, new TIVARLib.IVar[] { var }, ref paths));
			string strFile = (string)paths[0];
			Assert.True(TI.Utils.Util.IsDeviceEditPath(strFile));
			Assert.Equal(File.ReadAllBytes(Path.Combine(strCalculator, "Archive", "bio.89y")), NoteFolioUtils.GetDataFromVar(var));

			_frmFolio folio = mainWindow.OpenFile(strFile);
			Assert.Equal(2, folio.NoteCount());
			Assert.True(folio._FDformData.boolNewDocumentFlag);
			Assert.True(folio._FDformData.boolModifiedFlag);

			var.Name = "none";
			Assert.False(NoteFolioUtils.GetVarsFromDevice(mainWindow, new TIVARLib.IVar[] { var }, ref paths));
		}

		[Fact]
		public void SupportedModelsAndTheirFamilies()
		{
			// VerifySupportedCalc throws, rather than returning false, for an unsupported model
			// string, and IsCalc68K is false for both 83 family spellings.
			Assert.True(NoteFolioUtils.VerifySupportedCalc("TI-84PSE"));
			Assert.Throws<Exception>(() => NoteFolioUtils.VerifySupportedCalc("TI-84 Plus"));
			Assert.False(NoteFolioUtils.IsCalc68K("TI-84P"));
			Assert.False(NoteFolioUtils.IsCalc68K("TI84PlusSE"));
			Assert.True(NoteFolioUtils.IsCalc68K("V200"));
			Assert.Equal("TINotes.9xk", NoteFolioUtils.AppNameFromDevice("V-200"));
		}
	}
}
