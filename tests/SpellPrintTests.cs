/*
 * Spell check behind the engine's licence, printing through a print controller, and the helpers
 * that nothing in the program calls.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace LormeRio.Tests
{
	public class SpellPrintTests : WindowTests
	{
		[Fact]
		public void SpellCheckIsRefusedWithoutALicenceAndClearsUndo()
		{
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TITEXTFILE);
			RichTextBox editor = Ui.Editor(folio);
			editor.Text = "speling eror";
			editor.Select(0, 8);
			folio.CutText();
			Dialogs dialogs;
			using (dialogs = new Dialogs())
				folio.SpellCheck();
			Assert.Empty(dialogs.Shown);
			Assert.False(folio.UndoPossible());
			Assert.Equal("eror", editor.Text);
			string strUserData = null;
			new TIPREFERENCESLib.PreferClass().get_UserdataPath(ref strUserData);
			Assert.True(File.Exists(Path.Combine(strUserData, "NoteFolio", "Spellex", "userdic.tlx")));
		}

		[Fact]
		public void PrintPagesTheNotesJoinedByTheNoteBreakLine()
		{
			string strLong = string.Join(" ", new string[900]).Replace(" ", "word ");
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TI89APPVAR);
			Ui.Editor(folio).Text = strLong;
			folio.AddNote();
			Ui.Editor(folio).Text = "second";
			PrintDocument document = Ui.Field<PrintDocument>(folio, "_printDocument");
			string strPrinted = null;
			document.BeginPrint += delegate { strPrinted = Ui.Field<string>(folio, "strPrintText"); };
			PreviewPrintController preview = new PreviewPrintController();
			document.PrintController = preview;
			using (new Dialogs(Dialogs.Press(DialogResult.OK)))
				folio.PrintDocument();
			Assert.Equal(strLong + "\n==========(Note Break)==========>>\nsecond", strPrinted);
			int intPages = preview.GetPreviewPageInfo().Length;
			Assert.True(intPages >= 2);

			document.DefaultPageSettings.Margins = new Margins(300, 300, 300, 300);
			using (new Dialogs(Dialogs.Press(DialogResult.OK)))
				folio.PrintDocument();
			Assert.True(preview.GetPreviewPageInfo().Length > intPages);
		}

		[Fact]
		public void PreviewAndPageSetupShowTheFoliosDocument()
		{
			_frmFolio folio = mainWindow.NewDocument(DocDataType.TI83PAPPVAR);
			Ui.Editor(folio).Text = "preview me";
			Dialogs dialogs;
			PrintDocument shown = null;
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
			Assert.Equal("Hi\nthere", NoteFolioUtils.ConvertRTFToUnicode(strHeader + "0123456789" + @"Hi\par" + "\r\nthere}\r\r\n"));
			Assert.Equal("plain", NoteFolioUtils.ConvertRTFToUnicode("plain"));

			Assert.False(NoteFolioUtils.CheckValidConnect(1.0));
			using (RegistryKey connect = Registry.LocalMachine.CreateSubKey(@"Software\CalteZa\TI Connect"))
				connect.SetValue("CurrentVersion", "4.0.1");
			Assert.True(NoteFolioUtils.CheckValidConnect(4.0));
			Assert.False(NoteFolioUtils.CheckValidConnect(4.1));
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\CalteZa\TI Connect");

			Assert.True(NoteFolioUtils.CheckValidOSVersionForDragAndDrop());
			Assert.Equal("TINotes.89k", NoteFolioUtils.AppNameFromDevice("TI-89T"));
			Assert.Equal("", NoteFolioUtils.AppNameFromDevice("TI-85"));
		}
	}
}
