/*
 * The other half of _frmFolio: the file dialogs behind Save As, Insert File and Page Setup. Save As
 * offers the save dialog on the document's own type and folder (its FileOk handler checks the
 * choice), then saves through SaveFile. Insert File lets the user pick any file the program reads
 * and appends it through InsertFromFile.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LormeRio
{
	public partial class _frmFolio
	{
		/// <summary>
		/// Filter of the open and insert dialogs: every type the program reads, then each one.
		/// </summary>
		public const string strOpenFilter = "NoteFolio Files(*.8xv;*.89y;*.9xy;*.v2y;*.txt;*.rtf;*.doc)|*.8xv;*.89y;*.9xy;*.v2y;*.txt;*.rtf;*.doc|"
			+ "TI83 Plus AppVar / TI-84 Plus Family(*.8xv)|*.8xv|TI-89 Family(*.89y)|*.89y|TI 92 Plus AppVar(*.9xy)|*.9xy|Voyage 200 AppVar(*.v2y)|*.v2y|"
			+ "Text File(*.txt)|*.txt|Rich Text Format(*.rtf)|*.rtf|Word Document(*.doc)|*.doc";

		/// <summary>
		/// Asks for a file name and type, starting in the document's folder or else the main
		/// window's open/save folder, and saves there. Returns false when the user cancels or the
		/// save fails.
		/// </summary>
		public bool SaveAs()
		{
			string strFolder = ((_frmMainWindow)this.MdiParent).strDirPath;
			_sfd.FileName = "";
			if (!this._FDformData.boolNewDocumentFlag && this._FDformData.strFolioName.Trim().Length > 0)
			{
				strFolder = Path.GetDirectoryName(this._FDformData.strFolioName);
				_sfd.FileName = Path.GetFileName(this._FDformData.strFolioName);
			}
			_sfd.InitialDirectory = strFolder;
			_sfd.FilterIndex = Math.Max(GetCurrentFilterIndex(), 1);
			if (_sfd.ShowDialog(this) != DialogResult.OK)
				return false;
			return SaveFile(_sfd.FileName, GetTypeFromFilter(_sfd.FilterIndex));
		}

		/// <summary>
		/// Inserts a file that the user picks into this document; a file that can't be read is
		/// reported, and the document stays as it was.
		/// </summary>
		public void InsertFile()
		{
			OpenFileDialog ofdInsert = new OpenFileDialog();
			ofdInsert.Filter = strOpenFilter;
			ofdInsert.InitialDirectory = ((_frmMainWindow)this.MdiParent).strDirPath;
			if (ofdInsert.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				InsertFromFile(ofdInsert.FileName);
			}
			catch (Exception exp)
			{
				NoteFolioUtils.ShowErrorMessage(this, exp, null);
			}
			((_frmMainWindow)this.MdiParent).boolStateChanged = true;
		}

		public void PageSetup()
		{
			menuItem12_Click_1(this, EventArgs.Empty);
		}
	}
}
