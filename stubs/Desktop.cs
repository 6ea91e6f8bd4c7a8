/*
 * Stand-ins for the desktop libraries that the program takes from its maker's other programs:
 * the preferences (TIPREFERENCESLib), the file manager (TIFILEMANAGERLib), the group manager
 * (TIGroupMgrLib), CreatorUtils and TI.Utils. The preferences keep the user data path in the
 * registry; the file manager identifies a calculator file from its header (AppVarFile.cs); a group
 * file is a text file listing its member files; TI.Utils knows the device-edit folder where
 * variables taken from the calculator are put for editing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using LormeRio.Stubs;
using Microsoft.Win32;

namespace TIPREFERENCESLib
{
	public interface IPrefer
	{
		void get_UserdataPath(ref string psPath);
		string UserdataPath { set; }
	}

	/// <summary>
	/// The user data path, kept under HKEY_CURRENT_USER\Software\CalteZa\Preferences; it is
	/// given with a trailing separator, and it defaults to the folder TI in the home folder.
	/// </summary>
	public class PreferClass : IPrefer
	{
		const string strKey = @"Software\CalteZa\Preferences";

		public void get_UserdataPath(ref string psPath)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
			string strPath = key == null ? null : (string)key.GetValue("UserdataPath");
			if (strPath == null)
				strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TI");
			psPath = strPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		}

		public string UserdataPath
		{
			set { Registry.CurrentUser.CreateSubKey(strKey).SetValue("UserdataPath", value); }
		}
	}
}

namespace TIFILEMANAGERLib
{
	public interface TIFileManager
	{
		string IdentifyFile(string sFile);
		void CreatorExecute(string sCreator, string sFile, string sParameters);
	}

	public class TIFileManagerClass : TIFileManager
	{
		/// <summary>
		/// "LormeRio.NoteFolio" for a folio, "TI." and the creator for another calculator file;
		/// a file that isn't a calculator file fails.
		/// </summary>
		public string IdentifyFile(string sFile)
		{
			int intFamily;
			string strCreator, strVarName;
			AppVarFile.Read(sFile, out intFamily, out strCreator, out strVarName);
			return strCreator == AppVarFile.FolioCreator ? "LormeRio.NoteFolio" : "TI." + strCreator;
		}

		/// <summary>
		/// Hands the file to the program the desktop opens it with.
		/// </summary>
		public void CreatorExecute(string sCreator, string sFile, string sParameters)
		{
			Process.Start("xdg-open", "\"" + sFile + "\"");
		}
	}
}

namespace TIGroupMgrLib
{
	public class FileManagerClass
	{
		/// <summary>
		/// Splits a path into its folder, left in psPath, and its last part, put in psFile.
		/// </summary>
		public void SplitPath(ref string psPath, ref string psFile)
		{
			psFile = Path.GetFileName(psPath);
			psPath = Path.GetDirectoryName(psPath);
		}

		/// <summary>
		/// Adds a file to the group file, a text file with one member path a line.
		/// </summary>
		public void AddFiles(string sGroupFile, string sFile, string sOptions)
		{
			if (!File.Exists(sGroupFile) || Array.IndexOf(File.ReadAllLines(sGroupFile), sFile) < 0)
				File.AppendAllText(sGroupFile, sFile + Environment.NewLine);
		}
	}
}

namespace CreatorUtils
{
	/// <summary>
	/// The program makes one before each conversion and uses nothing of it.
	/// </summary>
	public class Caller
	{
	}
}

namespace TI.Utils
{
	public static class Util
	{
		/// <summary>
		/// Where variables taken from the calculator are put for editing.
		/// </summary>
		public static string DeviceEditFolder
		{
			get { return Path.Combine(Path.GetTempPath(), "LormeRio Device Edit"); }
		}

		public static bool IsDeviceEditPath(string strPath)
		{
			return strPath != null && Path.IsPathRooted(strPath)
				&& string.Equals(Path.GetDirectoryName(Path.GetFullPath(strPath)), DeviceEditFolder, StringComparison.Ordinal);
		}
	}
}
