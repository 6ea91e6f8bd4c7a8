/*
 * Stand-in for the calculator itself, which is a device and can't be had here. The calculator is
 * a folder named by the environment variable LORMERIO_CALCULATOR: its file "model" holds the model
 * name as the detection library reports it (TI-83P, TI-84P, TI-89, TI-89T, TI-92P, V200, ...), and
 * the variables sent to it lie in its subfolders RAM and Archive, one file each. With no folder
 * set, or a folder without its model file, no calculator is connected.
 */
using System;
using System.IO;

namespace LormeRio.Stubs
{
	public static class Calculator
	{
		public const string FolderSetting = "LORMERIO_CALCULATOR";

		/// <summary>
		/// The calculator's folder, or null when no calculator is connected.
		/// </summary>
		public static string Folder
		{
			get
			{
				string strFolder = Environment.GetEnvironmentVariable(FolderSetting);
				if (string.IsNullOrEmpty(strFolder) || !File.Exists(Path.Combine(strFolder, "model")))
					return null;
				return strFolder;
			}
		}

		public static string Model
		{
			get { return File.ReadAllText(Path.Combine(Folder, "model")).Trim(); }
		}

		/// <summary>
		/// Folder where a variable of the given memory kind is kept; it is made when missing.
		/// </summary>
		public static string MemoryFolder(bool boolArchive)
		{
			string strFolder = Path.Combine(Folder, boolArchive ? "Archive" : "RAM");
			Directory.CreateDirectory(strFolder);
			return strFolder;
		}

		/// <summary>
		/// The file of the variable with this name, from RAM or the archive, or null when the
		/// calculator holds none.
		/// </summary>
		public static string FindVariable(string strVarName)
		{
			foreach (string strMemory in new string[] { "RAM", "Archive" })
			{
				string strFolder = Path.Combine(Folder, strMemory);
				if (!Directory.Exists(strFolder))
					continue;
				foreach (string strFile in Directory.GetFiles(strFolder))
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(strFile), strVarName, StringComparison.OrdinalIgnoreCase))
						return strFile;
				}
			}
			return null;
		}
	}
}
