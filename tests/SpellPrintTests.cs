/*
 * Spell check behind the engine's licence, printing to the PDF queue, and the helpers that nothing
 * in the program calls.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace LormeRio.Tests
{
	/// <summary>
	/// Each test gets a new main window and folder from WindowTests, built before the test body
	/// runs; Dispose closes the window afterwards.
	/// </summary>
	public class SpellPrintTests : WindowTests
	{
		[Fact]
		public void SpellCheckIsRefusedWithoutALicenceAndClearsUndo()
		{
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TITEXTFILE);
			RichTextBox editor = Ui.Editor(folio);
			editor.Text = "speling eror";
			// Selecting the first 8 characters, "speling ", and cutting them leaves "eror" and an
			// undo step, which the refused spell check is expected to clear.
			editor.Select(0, 8);
			folio.CutText();
			Dialogs dialogs;
			// A Dialogs with no answers closes every modal form it sees, so an empty Shown list
			// proves no dialog opened at all.
			using (dialogs = new Dialogs())
				folio.SpellCheck();
			Assert.Empty(dialogs.Shown);
			Assert.False(folio.UndoPossible());
			Assert.Equal("eror", editor.Text);
			string strUserData = null;
			// The dictionary file under the user data path is expected to exist even though the
			// check was refused.
			new TIPREFERENCESLib.PreferClass().get_UserdataPath(ref strUserData);
			Assert.True(File.Exists(Path.Combine(strUserData, "NoteFolio", "Spellex", "userdic.tlx")));
		}

		[Fact]
		public void PreviewAndPrintTakeTurnsAndPrintEveryLineOfTheNotesJoinedByTheNoteBreakLine()
		{
			string[] lines = new string[120];
			for (int i = 0; i < lines.Length; i++)
				lines[i] = "line " + (i + 1);
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TI89APPVAR);
			Ui.Editor(folio).Text = string.Join("\n", lines);
			// The second note makes the printout include the note break line between the two
			// notes' text.
			folio.AddNote();
			Ui.Editor(folio).Text = "second";

			PrintDocument document = Ui.Field<PrintDocument>(folio, "_printDocument");
			foreach (bool boolLandscape in new[] { false, true })
			{
				document.DefaultPageSettings.Landscape = boolLandscape;
				// Landscape prints the document again after the preview, as the preview's own
				// Print does on Windows.
				string strFile = PreviewAndPrint(folio, boolLandscape ? (Action)document.Print : folio.PrintDocument);
				// Splitting on form feeds as well as newlines, and dropping empty entries, joins
				// the pages into one list of lines.
				string[] printed = Shell("pdftotext '" + strFile + "' -").Split(new[] { '\n', '\f' }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal(lines.Concat(new[] { "==========(Note Break)==========>>", "second" }), printed.Select(line => line.Trim()));
				// The bounding-box output should show a word starting at 72 points, one inch from
				// the page edge, in both orientations.
				Assert.Contains(" xMin=\"72.", Shell("pdftotext -bbox '" + strFile + "' -"));
			}
		}

		/// <summary>
		/// Shows the folio's preview, then prints it, answering a print dialog with OK, and returns
		/// the one PDF file that the PDF queue writes into the printing user's ~/PDF for both.
		/// </summary>
		static string PreviewAndPrint(_frmFolio folio, Action print)
		{
			// The sixth passwd field is the home directory of the current user id, whatever HOME
			// says.
			string strFolder = Path.Combine(Shell("getent passwd $(id -u) | cut -d: -f6").Trim(), "PDF");
			Directory.CreateDirectory(strFolder);
			// The files already there are noted so the new one can be told apart.
			string[] before = Directory.GetFiles(strFolder);
			using (new Dialogs(form => { Application.DoEvents(); form.Close(); }))
				folio.PrintPreview();
			using (new Dialogs(form => ((Button)form.AcceptButton).PerformClick()))
				print();
			// This waits at most 600 × 100 ms, 60 seconds, until a new file appears and lpstat
			// lists no queued jobs.
			for (int i = 0; i < 600 && (Directory.GetFiles(strFolder).Length == before.Length || Shell("lpstat -o").Length > 0); i++)
				Thread.Sleep(100);
			// Single fails if the queue wrote no file or more than one.
			return Directory.GetFiles(strFolder).Except(before).Single();
		}

		static string Shell(string strCommand)
		{
			// The command goes inside double quotes, so callers quote file names with single
			// quotes.
			ProcessStartInfo start = new ProcessStartInfo("sh", "-c \"" + strCommand + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process shell = Process.Start(start))
			{
				// Output is read to the end before waiting, so a full pipe cannot stall the child.
				string strOutput = shell.StandardOutput.ReadToEnd();
				shell.WaitForExit();
				return strOutput;
			}
		}

		[Fact]
		public void PreviewAndPageSetupShowTheFoliosDocument()
		{
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TI83PAPPVAR);
			Ui.Editor(folio).Text = "preview me";
			Dialogs dialogs;
			PrintDocument shown = null;
			// The first answer takes the preview dialog and keeps its document; the second cancels
			// page setup.
			using (dialogs = new Dialogs(form => { shown = ((PrintPreviewDialog)form).Document; form.Close(); }, Dialogs.Press(DialogResult.Cancel)))
			{
				Ui.Menu(mainWindow, "_mnuPrintPreview");
				Ui.Menu(mainWindow, "_mnuPageSetup");
			}
			Assert.Same(Ui.Field<PrintDocument>(folio, "_printDocument"), shown);
			Assert.Equal(2, dialogs.Shown.Count);
		}

		[Fact]
		public void TheHelpersNothingCallsAnswer()
		{
			string strHeader = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 TI Uni;}}" + "\r\n" + @"\uc1\pard\f0\fs26 ";
			// The ten digits after the header are expected to go, \par with its line break becomes
			// one newline, and the closing brace and trailing line ends are dropped.
			Assert.Equal("Hi\nthere", NoteFolioUtils.ConvertRTFToUnicode(strHeader + "0123456789" + @"Hi\par" + "\r\nthere}\r\r\n"));
			Assert.Equal("plain", NoteFolioUtils.ConvertRTFToUnicode("plain"));

			// With no registry key yet, no version passes.
			Assert.False(NoteFolioUtils.CheckValidConnect(1.0));
			using (RegistryKey connect = Registry.LocalMachine.CreateSubKey(@"Software\CalteZa\TI Connect"))
				connect.SetValue("CurrentVersion", "4.0.1");
			Assert.True(NoteFolioUtils.CheckValidConnect(4.0));
			// Against "4.0.1", 4.0 passes and 4.1 does not.
			Assert.False(NoteFolioUtils.CheckValidConnect(4.1));
			System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// The 4.1 check is repeated under a culture whose decimal separator is a comma.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.False(NoteFolioUtils.CheckValidConnect(4.1));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
			// The key is removed so later runs start without it.
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\CalteZa\TI Connect");

			Assert.True(NoteFolioUtils.CheckValidOSVersionForDragAndDrop());
			Assert.Equal("TINotes.89k", NoteFolioUtils.AppNameFromDevice("TI-89T"));
			// An unknown device gives an empty name.
			Assert.Equal("", NoteFolioUtils.AppNameFromDevice("TI-85"));
		}
	}
}
