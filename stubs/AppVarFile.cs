/*
 * The file format of this machine's stand-ins for the calculators' application variables (.8xv
 * for the TI-83 Plus/84 Plus family, .89y for the TI-89, .9xy for the TI-92 Plus, .v2y for the
 * Voyage 200). A file is one ASCII header line, "<family signature> <creator> <variable name>",
 * then the variable's text in its family's character encoding: ASCII for the 83 family and
 * ISO-8859-1 for the 68K families, with "?" for a character the family can't hold. Folios are
 * written with the creator "NoteFolio". The variable naming rules of each family live here too.
 */
using System;
using System.IO;
using System.Text;
using NordeRio;

namespace LormeRio.Stubs
{
	public static class AppVarFile
	{
		public const string FolioCreator = "NoteFolio";

		/// <summary>
		/// Family signatures, in the order of Extensions.
		/// </summary>
		static readonly string[] Signatures = { "**TI83F*", "**TI89**", "**TI92P*", "**TIV2**" };
		static readonly string[] Extensions = { ".8xv", ".89y", ".9xy", ".v2y" };

		/// <summary>
		/// The family (0 to 3) that a file extension such as ".89y" names, or -1.
		/// </summary>
		public static int FamilyFromExtension(string strExtension)
		{
			return Array.IndexOf(Extensions, strExtension.ToLower());
		}

		public static int FamilyFromDevice(TIDEVICETYPE deviceType)
		{
			if (deviceType == TIDEVICETYPE.DEVICE_TYPE_83PLUS || deviceType == TIDEVICETYPE.DEVICE_TYPE_83PLUS_USB)
				return 0;
			if (deviceType == TIDEVICETYPE.DEVICE_TYPE_89 || deviceType == TIDEVICETYPE.DEVICE_TYPE_89_USB)
				return 1;
			if (deviceType == TIDEVICETYPE.DEVICE_TYPE_92PLUS)
				return 2;
			if (deviceType == TIDEVICETYPE.DEVICE_TYPE_92AMS)
				return 3;
			return -1;
		}

		public static string Extension(int intFamily)
		{
			return Extensions[intFamily];
		}

		public static byte[] Encode(int intFamily, string strText)
		{
			int intHighest = intFamily == 0 ? 0x7F : 0xFF;
			byte[] bytes = new byte[strText.Length];
			for (int i = 0; i < strText.Length; i++)
				bytes[i] = strText[i] <= intHighest ? (byte)strText[i] : (byte)'?';
			return bytes;
		}

		public static string Decode(byte[] bytes, int intStart)
		{
			return Encoding.GetEncoding("iso-8859-1").GetString(bytes, intStart, bytes.Length - intStart);
		}

		/// <summary>
		/// Rewrites a variable name by the family's rules: at most eight letters and digits
		/// starting with a letter, upper case on the 83 family, lower case with "_" allowed on the
		/// 68K families. No family (-1, a PC or unknown device) keeps the name as it is.
		/// </summary>
		public static string ValidName(int intFamily, string strName)
		{
			if (intFamily < 0)
				return strName;
			string strCased = intFamily == 0 ? strName.ToUpperInvariant() : strName.ToLowerInvariant();
			StringBuilder sbName = new StringBuilder();
			foreach (char c in strCased)
			{
				bool boolLetter = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
				bool boolOther = (c >= '0' && c <= '9') || (c == '_' && intFamily > 0);
				if (boolLetter || (boolOther && sbName.Length > 0))
					sbName.Append(c);
			}
			if (sbName.Length == 0)
				sbName.Append(intFamily == 0 ? "FOLIO" : "folio");
			return sbName.ToString(0, Math.Min(8, sbName.Length));
		}

		public static void Write(string strFile, int intFamily, string strCreator, string strVarName, string strText)
		{
			byte[] header = Encoding.ASCII.GetBytes(Signatures[intFamily] + " " + strCreator + " " + strVarName + "\n");
			byte[] body = Encode(intFamily, strText);
			using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
			{
				fs.Write(header, 0, header.Length);
				fs.Write(body, 0, body.Length);
			}
		}

		/// <summary>
		/// Reads a variable file; throws InvalidDataException for a file that isn't one.
		/// </summary>
		public static string Read(string strFile, out int intFamily, out string strCreator, out string strVarName)
		{
			byte[] bytes = File.ReadAllBytes(strFile);
			int intEnd = Array.IndexOf(bytes, (byte)'\n');
			string[] header = intEnd < 0 ? new string[0] : Encoding.ASCII.GetString(bytes, 0, intEnd).Split(' ');
			intFamily = header.Length == 3 ? Array.IndexOf(Signatures, header[0]) : -1;
			if (intFamily < 0)
				throw new InvalidDataException(strFile + " is not a calculator variable file");
			strCreator = header[1];
			strVarName = header[2];
			return Decode(bytes, intEnd + 1);
		}
	}
}
