/*
 * Test helpers: the COM stand-ins registered once, a main window to host folios, the named
 * controls of a form, and Dialogs, which answers each modal dialog or message box that opens while
 * a test runs and records what it showed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using LormeRio.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LormeRio.Tests
{
	public static class Ui
	{
		static bool boolRegistered;

		public static _frmMainWindow MainWindow()
		{
			if (!boolRegistered)
			{
				// WinForms would install its synchronization context on the test thread, where
				// xunit then posts continuations that no message loop runs.
				WindowsFormsSynchronizationContext.AutoInstall = false;
				ComServers.Register();
			}
			boolRegistered = true;
			_frmMainWindow mainWindow = new _frmMainWindow();
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("_btnCancel")))
			{
				mainWindow.Show();
				for (int i = 0; i < 200 && dialogs.Shown.Count == 0; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
			}
			return mainWindow;
		}

		/// <summary>
		/// A new document of the type, its notes typed in one after another.
		/// </summary>
		public static _frmFolio NewFolio(_frmMainWindow mainWindow, DocDataType type, params string[] notes)
		{
			_frmFolio folio = mainWindow.NewDocument(type);
			for (int i = 0; i < notes.Length; i++)
			{
				if (i > 0)
					folio.AddNote();
				Editor(folio).Text = notes[i];
			}
			return folio;
		}

		/// <summary>
		/// Runs the save dialog's FileOk check on a file name and filter; true when it lets the
		/// name through.
		/// </summary>
		public static bool SaveDialogAccepts(_frmFolio folio, int intFilter, string strFile)
		{
			SaveFileDialog sfd = Field<SaveFileDialog>(folio, "_sfd");
			sfd.FilterIndex = intFilter;
			sfd.FileName = strFile;
			System.ComponentModel.CancelEventArgs fileOk = new System.ComponentModel.CancelEventArgs();
			folio.GetType().GetMethod("_sfd_FileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(folio, new object[] { sfd, fileOk });
			return !fileOk.Cancel;
		}

		public static T Find<T>(Control parent, string strName) where T : Control
		{
			return (T)parent.Controls.Find(strName, true)[0];
		}

		public static T Field<T>(object owner, string strName)
		{
			return (T)owner.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static RichTextBox Editor(_frmFolio folio)
		{
			return Find<RichTextBox>(folio, "_txtNoteDescription");
		}

		public static void Menu(_frmMainWindow mainWindow, string strItem)
		{
			Field<MenuItem>(mainWindow, strItem).PerformClick();
		}

		/// <summary>
		/// Types a file name into Mono's file dialog, in its one editable combo box, and accepts it.
		/// </summary>
		public static void SaveDialogFile(Form fileDialog, string strFile)
		{
			foreach (Control control in fileDialog.Controls)
			{
				if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
					control.Text = strFile;
			}
			((Button)fileDialog.AcceptButton).PerformClick();
		}

		public static string NewFolder()
		{
			string strFolder = Path.Combine(Path.GetTempPath(), "LormeRioTest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strFolder);
			return strFolder;
		}

		public static string WriteFile(string strFolder, string strName, string strText)
		{
			string strFile = Path.Combine(strFolder, strName);
			File.WriteAllText(strFile, strText, Encoding.Unicode);
			return strFile;
		}
	}

	/// <summary>
	/// A test class with a main window of its own and a new folder for its files.
	/// </summary>
	public abstract class WindowTests : IDisposable
	{
		protected readonly _frmMainWindow mainWindow = Ui.MainWindow();
		protected readonly string strFolder = Ui.NewFolder();

		public void Dispose()
		{
			mainWindow.Dispose();
		}

		protected _frmFolio NewFolio(DocDataType type, params string[] notes)
		{
			return Ui.NewFolio(mainWindow, type, notes);
		}
	}

	/// <summary>
	/// While it lives, each modal form that opens is recorded (a message box by its text, another
	/// form by its Name) and handed to the next answer, or closed when none is left.
	/// </summary>
	public sealed class Dialogs : IDisposable
	{
		public readonly List<string> Shown = new List<string>();
		readonly Queue<Action<Form>> answers;
		readonly List<Form> seen = new List<Form>();
		readonly Timer timer = new Timer();

		public Dialogs(params Action<Form>[] answers)
		{
			this.answers = new Queue<Action<Form>>(answers);
			timer.Interval = 50;
			timer.Tick += delegate { Answer(); };
			timer.Start();
		}

		void Answer()
		{
			foreach (Form form in Application.OpenForms)
			{
				if (!form.Modal || !form.Visible || seen.Contains(form))
					continue;
				seen.Add(form);
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Shown.Add(text != null ? (string)text.GetValue(form) : form.Name);
				if (answers.Count > 0)
					answers.Dequeue()(form);
				else
					form.Close();
				return;
			}
		}

		public static Action<Form> Press(DialogResult result)
		{
			return form => form.DialogResult = result;
		}

		public static Action<Form> Click(string strButton)
		{
			return form => Ui.Find<Button>(form, strButton).PerformClick();
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
