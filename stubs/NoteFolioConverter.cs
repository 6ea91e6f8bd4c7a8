/*
 * Stand-ins for the note converter (TINOTEFOLIOCONVERTERLib) and the player utility
 * (TIPLAYERUTILITYLib). The converter turns Unicode text into a folio file of each calculator
 * family (AppVarFile.cs) and back, turns Word documents into text and back by handing them on to
 * LibreOffice (soffice), and sends a folio to the calculator by writing its variable into the
 * calculator folder (Calculator.cs). The player utility measures text in the same family
 * encodings. The converter is a COM object, since the program releases it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using LormeRio.Stubs;
using NordeRio;

namespace TINOTEFOLIOCONVERTERLib
{
	public enum CONVERTDATATYPE
	{
		CONVERTDATATYPE_UNDEFINED = 0,
		CONVERTDATATYPE_UNICODE = 1,
	}

	/// <summary>
	/// SAVLOCDES writes the result to the destination file, SAVTODEV sends it to the calculator;
	/// ORed with 128 the variable goes to the archive.
	/// </summary>
	public enum CONVERTACTION
	{
		CONVERTACTION_SAVLOCDES = 1,
		CONVERTACTION_SAVTODEV = 2,
	}

	[ComImport, Guid("2E23B4C9-27F0-464D-BC37-FFA2E349B4AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITINoteFolioConverter
	{
		void Convert([MarshalAs(UnmanagedType.BStr)] string sSrc, [MarshalAs(UnmanagedType.BStr)] string sSrcVarName, TIDEVICETYPE SrcDeviceType, CONVERTDATATYPE SrcDataType,
			[MarshalAs(UnmanagedType.BStr)] ref string psDest, [MarshalAs(UnmanagedType.BStr)] ref string psDestVarName, [MarshalAs(UnmanagedType.Struct)] ref object pOutput,
			ref TIDEVICETYPE pDestDeviceType, ref CONVERTDATATYPE pDestDataType, CONVERTACTION Action);
	}

	[ComImport, Guid("33279457-536E-458E-8D35-185820CFB2B2"), ClassInterface(ClassInterfaceType.None)]
	public class TINoteFolioConverterClass : ITINoteFolioConverter
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Convert([MarshalAs(UnmanagedType.BStr)] string sSrc, [MarshalAs(UnmanagedType.BStr)] string sSrcVarName, TIDEVICETYPE SrcDeviceType, CONVERTDATATYPE SrcDataType,
			[MarshalAs(UnmanagedType.BStr)] ref string psDest, [MarshalAs(UnmanagedType.BStr)] ref string psDestVarName, [MarshalAs(UnmanagedType.Struct)] ref object pOutput,
			ref TIDEVICETYPE pDestDeviceType, ref CONVERTDATATYPE pDestDataType, CONVERTACTION Action);
	}

	/// <summary>
	/// Server behind TINoteFolioConverterClass.
	/// </summary>
	public class NoteFolioConverterServer : ITINoteFolioConverter
	{
		/// <summary>
		/// Reads the source as text (a Unicode text file when SrcDataType says so, otherwise by its
		/// extension) and writes it out: to the calculator for SAVTODEV, as Unicode text when
		/// Unicode is asked for, else in the format of the destination's extension, the family
		/// of an extensionless destination coming from pDestDeviceType. The variable is named
		/// psDestVarName, or after the destination file, by the family's naming rules.
		/// </summary>
		public void Convert(string sSrc, string sSrcVarName, TIDEVICETYPE SrcDeviceType, CONVERTDATATYPE SrcDataType,
			ref string psDest, ref string psDestVarName, ref object pOutput,
			ref TIDEVICETYPE pDestDeviceType, ref CONVERTDATATYPE pDestDataType, CONVERTACTION Action)
		{
			string strText = SrcDataType == CONVERTDATATYPE.CONVERTDATATYPE_UNICODE ? ReadUnicode(sSrc) : ReadAny(sSrc);
			string strExtension = Path.GetExtension(psDest).ToLower();
			int intFamily = AppVarFile.FamilyFromExtension(strExtension);
			if (intFamily < 0)
				intFamily = AppVarFile.FamilyFromDevice(pDestDeviceType);
			string strVarName = AppVarFile.ValidName(intFamily, psDestVarName ?? Path.GetFileNameWithoutExtension(psDest));

			if (((int)Action & 0x7F) == (int)CONVERTACTION.CONVERTACTION_SAVTODEV)
			{
				if (Calculator.Folder == null || intFamily < 0)
					throw new COMException("No calculator to send " + strVarName + " to");
				bool boolArchive = ((int)Action & 128) != 0;
				AppVarFile.Write(Path.Combine(Calculator.MemoryFolder(boolArchive), strVarName + AppVarFile.Extension(intFamily)), intFamily, AppVarFile.FolioCreator, strVarName, strText);
			}
			else if (pDestDataType == CONVERTDATATYPE.CONVERTDATATYPE_UNICODE || strExtension == ".txt")
				File.WriteAllText(psDest, strText, Encoding.Unicode);
			else if (strExtension == ".doc")
				Word.FromText(strText, psDest);
			else if (intFamily >= 0)
				AppVarFile.Write(psDest, intFamily, AppVarFile.FolioCreator, strVarName, strText);
			else
				throw new COMException("Unknown destination format: " + psDest);
		}

		/// <summary>
		/// A text file, read as UTF-16 when it starts with a byte order mark and as UTF-8
		/// otherwise.
		/// </summary>
		static string ReadUnicode(string strFile)
		{
			using (StreamReader reader = new StreamReader(strFile, Encoding.UTF8, true))
				return reader.ReadToEnd();
		}

		static string ReadAny(string strFile)
		{
			string strExtension = Path.GetExtension(strFile).ToLower();
			if (strExtension == ".doc")
				return Word.ToText(strFile);
			if (AppVarFile.FamilyFromExtension(strExtension) < 0)
				return ReadUnicode(strFile);
			int intFamily;
			string strCreator, strVarName;
			return AppVarFile.Read(strFile, out intFamily, out strCreator, out strVarName);
		}
	}

	/// <summary>
	/// Word documents, through LibreOffice in a profile of its own.
	/// </summary>
	public static class Word
	{
		public static string ToText(string strDocFile)
		{
			string strFolder = Soffice("\"txt:Text (encoded):UTF8\"", strDocFile);
			string strText = File.ReadAllText(Path.Combine(strFolder, Path.GetFileNameWithoutExtension(strDocFile) + ".txt"), Encoding.UTF8);
			Directory.Delete(strFolder, true);
			return strText.Replace("\r\n", "\n");
		}

		public static void FromText(string strText, string strDocFile)
		{
			string strTextFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(strTextFolder);
			string strTextFile = Path.Combine(strTextFolder, Path.GetFileNameWithoutExtension(strDocFile) + ".txt");
			File.WriteAllText(strTextFile, strText, new UTF8Encoding(false));
			string strFolder = Soffice("doc --infilter=\"Text (encoded):UTF8\"", strTextFile);
			File.Copy(Path.Combine(strFolder, Path.GetFileName(strTextFile).Replace(".txt", ".doc")), strDocFile, true);
			Directory.Delete(strFolder, true);
			Directory.Delete(strTextFolder, true);
		}

		/// <summary>
		/// Converts a file with soffice into a new temporary folder, which it returns.
		/// </summary>
		static string Soffice(string strConvertTo, string strFile)
		{
			string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(strFolder);
			string strProfile = "file://" + Path.Combine(Path.GetTempPath(), "lormerio-soffice-profile");
			ProcessStartInfo start = new ProcessStartInfo("soffice", "-env:UserInstallation=" + strProfile + " --headless --convert-to " + strConvertTo + " --outdir \"" + strFolder + "\" \"" + strFile + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process soffice = Process.Start(start))
			{
				soffice.StandardOutput.ReadToEnd();
				string strError = soffice.StandardError.ReadToEnd();
				soffice.WaitForExit();
				if (soffice.ExitCode != 0 || Directory.GetFiles(strFolder).Length == 0)
					throw new COMException("LibreOffice could not convert " + strFile + ": " + strError);
			}
			return strFolder;
		}
	}
}

namespace TIPLAYERUTILITYLib
{
	public enum TITEXTFORMAT
	{
		TIUNICODETEXT = 0,
		TI83PTOKENIZEDASCII = 1,
		TI89TOKENIZED = 2,
		TI92PTOKENIZED = 3,
		TIV200TOKENIZED = 4,
	}

	public interface PlayerUtility
	{
		void ConvertText(TITEXTFORMAT SrcFormat, object Text, TITEXTFORMAT DestFormat, ref object Output);
	}

	/// <summary>
	/// Converts Unicode text into the bytes a calculator family stores, the encoding of
	/// AppVarFile.cs.
	/// </summary>
	public class PlayerUtilityClass : PlayerUtility
	{
		public void ConvertText(TITEXTFORMAT SrcFormat, object Text, TITEXTFORMAT DestFormat, ref object Output)
		{
			if (SrcFormat != TITEXTFORMAT.TIUNICODETEXT || DestFormat == TITEXTFORMAT.TIUNICODETEXT)
				throw new ArgumentException("Only Unicode text to a calculator format is converted");
			Output = AppVarFile.Encode((int)DestFormat - 1, (string)Text);
		}
	}
}
