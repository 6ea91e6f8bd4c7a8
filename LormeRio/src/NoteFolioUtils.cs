// NoteFolioUtils.cs
////////////////////////////////////////////////////////////////////////////
//  Implements some helper functions for the NoteFolioCreator, such as 
//  translation from RTF files to TI Unicode.
////////////////////////////////////////////////////////////////////////////

using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;

using NordeRio;
using Microsoft.Win32;
using System.Threading;
using TIDETECTLib;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using ILink = TIDETECTLib.ILink;
using ISeqStream = TIDETECTLib.ISeqStream;




namespace LormeRio
{
	/// <summary>
	/// NoteFolioUtils is a class that contains the various miscellaneous functions
	/// that NoteFolio Creator may use.
	/// </summary>
	public class NoteFolioUtils
	{
		//Use for compacting pathsnames
		private const int MAX_PATH = 260;
		/// <summary>
		/// Win32 shell call that writes into pszOut a shortened form of pszSrc that fits in cchMax
		/// characters, terminator included; dwFlags is always 0 here.
		/// </summary>
		[DllImport("shlwapi", EntryPoint = "PathCompactPathEx")]
		private static extern bool PathCompactPathEx(StringBuilder/*[out]*/ pszOut, string/*[in]*/ pszSrc, int/*[in]*/ cchMax, int/*[in]*/ dwFlags);

		/// <summary>
		/// Shortens a path for display by calling PathCompactPathEx from the system folder's
		/// shlwapi.dll. It throws FileNotFoundException if the DLL is absent, TypeLoadException if
		/// its major version is below 5, and ArgumentOutOfRangeException if path or maxlen exceeds
		/// MAX_PATH (exactly 260 is allowed). It returns null when the API reports failure.
		/// </summary>
		public static string CompactPath(string path, int maxlen)
		{
			string FilePath, AbsFilePath;
			const string FileName = "shlwapi.dll";

			// Compose the absolute file path
			FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
			// The DLL is looked up by full path under the system folder, so a copy elsewhere on
			// the search path does not satisfy the checks below.
			AbsFilePath = Path.Combine(FilePath, FileName);
			//make sure the file exists
			if (!File.Exists(AbsFilePath))
			{
				throw new System.IO.FileNotFoundException(FileName + " was not found on this system", FileName);
			}

			//make sure we have a new enough version
			FileVersionInfo OFileVersionInfo =  FileVersionInfo.GetVersionInfo(AbsFilePath);
			// FileMajorPart is the first field of the file version, so 4.x is rejected and any 5.x
			// or later passes.
			if (OFileVersionInfo != null && OFileVersionInfo.FileMajorPart < 5)
			{
				throw new System.TypeLoadException("the version of " + FileName + " found on this machine is lower than 5.0");

			}


			// Both limits match the 260-character output buffer, so neither the source nor the
			// requested length can exceed what the StringBuilder can receive.
			if (path.Length > MAX_PATH)
			{
				throw new System.ArgumentOutOfRangeException("path", path, "path length must be less than or equal to MAX_PATH");
			}
			if (maxlen > MAX_PATH)
			{
				throw new System.ArgumentOutOfRangeException("maxlen", maxlen, "maxlen must be less than or equal to MAX_PATH");
			}

			//we have an extra char for null termination with ansi
			StringBuilder sb = new StringBuilder(MAX_PATH, MAX_PATH);

			// The builder's capacity and maximum capacity are both MAX_PATH, so the marshalled
			// output can never exceed 260 characters.
			if (PathCompactPathEx(sb, path, maxlen, 0))
			{
				return sb.ToString();
			}
			else
			{
				return null;
			}
		}

		/*
		 * Function that converts the RTF data found in a rich text edit control to
		 * TI Unicode.
		 *
		 * \param strRTF	String containing the RTF to convert
		 *
		 * ex:  zstate2x = NoteFolioUtils.ConvertRTFToUnicode(g_oFormMain.richTextControl.Rtf);
		 *
		 * \return 	Returns the contents of the buffer as a Unicode text (TI-format) string
		 */
		public static string ConvertRTFToUnicode( string strRTF )
		{
			StringBuilder strb = new StringBuilder();

			// Any text that does not begin with this prefix is treated as plain text and returned
			// unchanged; this includes the empty string and text shorter than the prefix, because
			// the search is limited to the first min(prefix, input) characters.
			string rtfString = @"{\rtf1\";
			string strHeader = "";

			// This must match ConvertUnicodeToRTF's header character for character, including the
			// trailing CRLF, or the text is passed back untouched at the next check.
			strHeader = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 TI Uni;}}" + '\r' + '\n';

			// TI Unicode version C3.0 zstates up to and including TINotesWin 2.0 will have extra string to remove before starting of beginning of RTF
			string strExtraHeader = @"\uc1\pard\f0\fs26 ";
			string strExtraHeaderFooter  = @"}" +'\r' + '\n';
			string strRTFFooter  = @"}" + '\r';
			string strPard = @"\pard";


			if( -1 == strRTF.IndexOf(rtfString, 0, Math.Min(rtfString.Length, strRTF.Length)) )
				return strRTF; //it is not valid RTF

			// From here on the input starts with the exact header, so the Remove calls below
			// cannot run past its start.
			if (0 == strRTF.Length )
				return strRTF;
			else if( strHeader != strRTF.Substring(0, Math.Min(strHeader.Length, strRTF.Length)) )
				return strRTF; //it is not valid TI Unicode RTF

			//for RTF, remove the CR at the end
			strRTF = strRTF.Substring( 0, strRTF.Length-2/*1 character each for '}' and '\n'*/);

			//TI Unicode version C3.0 zstates up to and including TINotesWIN 2.0 will have extra string to remove before starting of beginning of RTF
			strb.Append(strHeader);
			strb.Append(strExtraHeader);
			// Strips the font-table header, then the paragraph/font/size prefix plus ten further
			// characters, so the returned string starts at the body text.
			string s = strRTF.Remove(0, strHeader.Length);
			s = s.Remove(0, strExtraHeader.Length + 10);
			// Paragraph marks followed by either line ending become a bare "\n"; for example
			// "Hi\par\r\nthere" becomes "Hi\nthere".
			s = s.Replace(@"\par" + '\n', "" + '\n');
			s = s.Replace(@"\par" + '\r' + '\n', "" + '\n');
			// The "}\r\n" replacement must run before the "}\r" one; in the other order the brace
			// and CR would go first and leave a stray "\n" behind.
			s = s.Replace(strExtraHeaderFooter, "");
			s = s.Replace(strRTFFooter, "");
			// Runs last, so it removes any "\pard" control words that are still left once the
			// paragraph marks have been turned into newlines.
			s = s.Replace(strPard, "");
			return s;
		} /* ConvertRTFToUnicode */

		/// <summary>
		/// Converts TI Unicode text to RTF.
		/// </summary>
		/// <param name="strTIUniText">The TI Unicode text to convert</param>

		public static string ConvertUnicodeToRTF( string strTIUniText )
		{
			StringBuilder strb = new StringBuilder();

			// Identical to the header that ConvertRTFToUnicode checks for, so text produced here
			// is recognised there as TI Unicode RTF.
			string strHeader = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 TI Uni;}}" + '\r' + '\n';

			string strExtraHeader = @"\uc1\pard\f0\fs26 ";
			// The output ends with a closing brace for the group opened by the header, followed by
			// CRLF.
			string strFooter1 = "}";
			string strFooter2 = "\r\n";

			// if there is no text, we should just return the original string.
			if( 0 == strTIUniText.Length )
				return strTIUniText;

			// compare header to see if this is already an RTF file
			if( strHeader == strTIUniText.Substring(0, Math.Min(strHeader.Length, strTIUniText.Length) ) )
				return strTIUniText; // it is already RTF, so we don't want to rewrite it

			// UTF-16 little-endian gives two bytes per character, so the low byte of character i
			// sits at index i*2.
			byte[] unicodeBuffer = Encoding.Unicode.GetBytes(strTIUniText);

			// ASCII encoding gives one byte per character and substitutes '?' for anything above
			// 127, so index i matches character i and a '?' here marks a non-ASCII character.
			byte[] ansiBuffer = Encoding.ASCII.GetBytes(strTIUniText);

			// figure out if the \n terminators are "\n" or "\r\n" (in case we are in text edit came in from RTF format)
			string strEndLineCheck;
			// One check covers the whole text: if a single "\r\n" appears anywhere, every
			// terminator is taken to be CRLF and lone "\n" characters are not treated as line
			// ends.
			if ( 0 > strTIUniText.IndexOf("\r\n"))
				strEndLineCheck="\n";
			else
				strEndLineCheck="\r\n";


			//now begin appending
			strb.Append( strHeader );
			strb.Append( strExtraHeader );

			// Holds the index of the next line terminator. When no terminator remains it is -1,
			// which never equals i.
			int endLineValue = strTIUniText.IndexOf(strEndLineCheck);
			for( int i = 0 ; i<strTIUniText.Length; i++ )
			{
				// "\par" is written before the terminator, and the terminator characters are then
				// copied through unchanged; "a\nb" becomes "a\par\nb". The next search starts just
				// after the terminator.
				if( i == endLineValue )
				{
					strb.Append("\\par");
					endLineValue = strTIUniText.IndexOf(strEndLineCheck, endLineValue + strEndLineCheck.Length);
				}

				// find the next embedded glyph in the TI Unicode string
				if( ansiBuffer[i] == '?' && unicodeBuffer[i*2] != '?' ) 
				{    
					// write it to stream
					{  
						//this was ported from the other Unicode files (nmbr variable)
						ushort nBigBuf;
						nBigBuf = strTIUniText[i];
						strb.Append("\\u");
						strb.Append(nBigBuf.ToString());
						strb.Append("?");
					}
				}
				else 
				{ 
					// backslash any special RTF characters

					//'\' '{' '}'
					if( ansiBuffer[i] == '\\' || ansiBuffer[i] == '{' || ansiBuffer[i] == '}' )
						strb.Append('\\');

					// write ansi equivalent to the stream
					strb.Append(strTIUniText[i]);
				} 
			} // for i

			strb.Append(strFooter1);
			strb.Append(strFooter2);
			// A literal '?' has '?' in both buffers, so it is copied as plain text rather than
			// escaped.
			return strb.ToString();
		} // should return type wstring but string compliies much nicer

		//takes in the path of an AppVar to check
		//this is Create's version of the Waves WACCheckAppVarFile
		//returns true if it's a NoteFolio appvar, false otherwise
		public static bool CheckAppVar(string strFileName)
		{
			string extType  = "";
			TIFILEMANAGERLib.TIFileManager tifm = null;

			// Any exception from the file manager, including failing to create it, is reported as
			// a corrupt or invalid file.
			try
			{
				//the myTIFM class opens a project as well, we don't want to do this
				tifm = new TIFILEMANAGERLib.TIFileManagerClass();
				// IdentifyFile returns a type identifier string, and only the exact NoteFolio
				// identifier is accepted.
				extType = tifm.IdentifyFile(strFileName);

				if (extType != "LormeRio.NoteFolio")
				{
					// Whether the user answers Yes and the file is handed to CreatorExecute, or
					// answers No, the method returns false.
					string prompt = strFileName + " is not a NoteFolio AppVar.\nWould you like to attempt to open this AppVar in its appropriate Creator?";
					//calls Creator for the file to try and open
					if (MessageBox.Show(prompt, "NoteFolio", MessageBoxButtons.YesNo) == DialogResult.Yes)
						tifm.CreatorExecute("", strFileName, "");
					return false;
				}
				return true;
			}
			catch (System.Exception)
			{
				// The inner try means a MessageBox that throws still ends in false rather than
				// propagating.
				try
				{
					MessageBox.Show("The file is corrupt or not a valid NoteFolio File", "NoteFolio");
					return false;
				}
				catch
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Checks the TI Connect registry valuse to see if the version number is valid for the calling context.
		/// </summary>
		public static bool CheckValidConnect(double dblVersionNumber)
		{
			try
			{
				// If the key is missing, OpenSubKey returns null and the next line throws; the
				// catch below turns that into false.
				RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\CalteZa\TI Connect\");
				string sVersion = (string) rk.GetValue("CurrentVersion");	
				// Only the first three characters are parsed, so "4.0.1" is compared as 4.0; a
				// value shorter than three characters throws and yields false. The registry holds
				// the version with a dot whatever the culture.
				double dblTIConnectVersion = double.Parse(sVersion.Substring(0,3), System.Globalization.CultureInfo.InvariantCulture);

				if(dblTIConnectVersion >= dblVersionNumber)
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Returns false only on the Win32Windows platform family; NT-based systems return true.
		/// </summary>
		public static bool CheckValidOSVersionForDragAndDrop()
		{
			System.OperatingSystem  OS = System.Environment.OSVersion;

			//False if OS is Win 95, 98, or ME
			if (OS.Platform == System.PlatformID.Win32Windows)
			{
				return false;
			}
			else
			{
				return true;
			};


		}


		/// <param name="thisForm"> The calling form context.</param>
		/// <param name="strCalcName"> Out param the product name or null if no valid calculator.</param>
		/// <returns> A valid ILink or null if no valid calculator.</returns>
		/// <seealso cref="DetectCalcForOptions"/>

		public static ILink DetectCalc(System.Windows.Forms.Form thisForm, out string strCalcName)
		{
			// Blocks input to the main window during detection. If the caller is not the main
			// window, its MdiParent must be the main window. The window is re-enabled once the
			// search ends, with or without a link, and in the catch.
			try
			{
				ISpy2 mySpy = new Spy();
				ILink theLink = null;
				strCalcName = "";
				int error = 0;

				if (thisForm.Name != "_frmMainWindow")
					((_frmMainWindow)thisForm.MdiParent).Enabled = false;
				else
					thisForm.Enabled = false;

				try
				{
					// The default device is tried first, and a COMException from it is treated as
					// "no device" so the interactive search can follow.
					error = mySpy.GetDefaultDevice(ref theLink);
				}
				catch (COMException)
				{
					theLink = null;

				}

				if (theLink == null)
				{
					// FindDevice receives the form handle, cast to int, as its owner window.
					error = mySpy.FindDevice((int) thisForm.Handle, ref theLink);
				}

				if (theLink == null)
				{
					strCalcName = "";
					if (thisForm.Name != "_frmMainWindow")
						((_frmMainWindow)thisForm.MdiParent).Enabled = true;
					else
						thisForm.Enabled = true;
					return theLink;
				};

				string strFirmwareVersion = null;
				string strProductVersion = null;
				string strModelName = null;
				// Only the model name from LastUsedSettings reaches the caller; the product and
				// firmware versions are discarded.
				mySpy.LastUsedSettings(ref strProductVersion, ref strFirmwareVersion, ref strModelName);
				strCalcName = strModelName;

				if (thisForm.Name != "_frmMainWindow")
					((_frmMainWindow)thisForm.MdiParent).Enabled = true;
				else
					thisForm.Enabled = true;

				return theLink;
			}
			catch
			{
				strCalcName = "";

				if (thisForm.Name != "_frmMainWindow")
					((_frmMainWindow)thisForm.MdiParent).Enabled = true;
				else
					thisForm.Enabled = true;
				return null;
			}
		}


		/// <param name="thisForm"> The calling form context.</param>
		/// <param name="strCalcName"> Out param the product name or null if no valid calculator.</param>
		/// <returns> A valid ILink or null if no valid calculator.</returns>
		/// <seealso cref="DetectCalc"/>
		public static ILink DetectCalcForOptions(System.Windows.Forms.Form thisForm, out string strCalcName)
		{
			// Unlike DetectCalc, this variant neither tries the default device nor disables any
			// window. Any exception gives null and an empty name.
			try
			{
				ISpy2 mySpy = new Spy();
				ILink theLink = null;
				strCalcName = "";
				int error = 0;

				// theLink is still null at this point, so FindDevice always runs.
				if (theLink == null)
				{
					error = mySpy.FindDevice((int) thisForm.Handle, ref theLink);
				}

				if (theLink == null)
				{
					strCalcName = "";
					return theLink;
				};

				string strFirmwareVersion = null;
				string strProductVersion = null;
				string strModelName = null;
				// The reported name comes from the last-used settings after FindDevice, as in
				// DetectCalc.
				mySpy.LastUsedSettings(ref strProductVersion, ref strFirmwareVersion, ref strModelName);
				strCalcName = strModelName;

				return theLink;
			}
			catch
			{
				strCalcName = "";
				return null;
			}
		}


		/// <summary>
		/// Returns a file extension for the calculator name and document type, or "" when neither
		/// matches. The branches are tested in order, so a 92 Plus document type wins over any
		/// name: ("TI-89", TI92PAPPVAR) gives "9xy". Names in the 83/84 family are matched by name
		/// only.
		/// </summary>
		public static string ExtensionFromDocumentType(string strCalcName, DocDataType docType)
		{

			string strExt;
			// First see if our calculator type supports the doc type we're sending
			if (strCalcName == "TI-92P" || strCalcName == "TI92Plus" || docType == DocDataType.TI92PAPPVAR)
			{
				strExt = "9xy";
			}
			else if ( strCalcName == "TI-83P" || strCalcName == "TI83Plus" || strCalcName == "TI-83PSE" || strCalcName == "TI-84"
				        || strCalcName == "TI-84P" || strCalcName == "TI-84PSE" || strCalcName == "TI84Plus" || strCalcName == "TI84PlusSE")
			{
				strExt = "8xv";
			}
			else if (strCalcName == "TI-89" || strCalcName == "TI-89T" || strCalcName == "TI-89P" || docType == DocDataType.TI89APPVAR)
			{
				strExt = "89y";
			}
			else if (strCalcName == "TI-V200" || strCalcName == "V200" || docType == DocDataType.TIVOYAGE200APPVAR)
			{
				strExt = "v2y";
			}
			else
			{
				strExt = "";
			}

			return( strExt );
		}

		public static string GetTempFileName()
		{
			// Path.GetTempFileName creates an empty file with a unique name and returns its full
			// path, so the caller owns that file.
			return ( Path.GetTempFileName() );

		}


		/// <summary>
		/// NoteFolioUtils.GenerateDefaultName: Returns a default filename from the current
		/// document's filename.
		/// </summary>

		public static string GenerateDefaultName( Form thisForm, DocDataType DocType )
		{
			// The default name is built from the form caption.
			string sCaption = thisForm.Text;

			// remove any leading path
			// A title that is no path, such as "Untitled1-TI-83 Plus Family/ TI-84 Plus Family",
			// is split on backslashes only.
			char chSeparator = Path.IsPathRooted(sCaption) ? Path.DirectorySeparatorChar : '\\';
			string[] aPath = sCaption.Split( new char[] {chSeparator}, Math.Max(sCaption.Split(new char[] {chSeparator}, sCaption.Length).GetLength(0), 1) );
			// Keeps the text after the last separator; "C:\Notes\Ch1.rtf" becomes "Ch1.rtf". The
			// limit passed to Split equals the part count, so no pieces are merged.
			sCaption = aPath[aPath.GetLength(0) - 1];

			// remove any trailing extension
			string[] aExt = sCaption.Split( new char[] {'.'}, Math.Max(sCaption.Split(new char[] {'.'}, sCaption.Length).GetLength(0), 1) );
			// Keeps the text before the first dot, so "Ch1.rtf" becomes "Ch1" and "a.b.c" becomes
			// "a".
			sCaption = aExt[ 0 ];

			// if not a valid variable name, use the default name instead
			TIVarEx oTIVarEx = new TIVarExClass();
			// ValidateVarName receives sCaption by ref and may rewrite it for the target device;
			// it is skipped for document types with no known device.
			TIDEVICETYPE oType = TIDeviceTypeFromDocType( DocType );
			if( oType != TIDEVICETYPE.DEVICE_TYPE_UNKNOWN )
				oTIVarEx.ValidateVarName( ti_data_types.TI_AppVariable, oType, ref sCaption );

			return sCaption;
		}


		/// <summary>
		/// NoteFolioUtils.TIDeviceTypeFromDocType: Returns a TIDEVICETYPE from a DocDataType
		/// </summary>

		public static TIDEVICETYPE TIDeviceTypeFromDocType( DocDataType docType )
		{
			// Maps each appvar document type to its device; Voyage 200 maps to DEVICE_TYPE_92AMS,
			// and the three desktop formats all map to DEVICE_TYPE_PC.
			TIDEVICETYPE type = TIDEVICETYPE.DEVICE_TYPE_UNKNOWN;

			switch (docType)
			{

				case DocDataType.TI83PAPPVAR:
					type = TIDEVICETYPE.DEVICE_TYPE_83PLUS;
					break;

				case DocDataType.TI89APPVAR:
					type = TIDEVICETYPE.DEVICE_TYPE_89;
					break;

				case DocDataType.TI92PAPPVAR:
					type = TIDEVICETYPE.DEVICE_TYPE_92PLUS;
					break;

				case DocDataType.TIVOYAGE200APPVAR:
					type = TIDEVICETYPE.DEVICE_TYPE_92AMS;
					break;

				case DocDataType.TITEXTFILE:
				case DocDataType.TIRICHEDITFILE:
				case DocDataType.TIWORDDOC:
					type = TIDEVICETYPE.DEVICE_TYPE_PC;
					break;

				default:
					type = TIDEVICETYPE.DEVICE_TYPE_UNKNOWN;
					break;
			} /* switch */

			// GetDocDataType maps DEVICE_TYPE_PC back to TITEXTFILE only, so a rich-edit or word
			// document type comes back as a text file after a round trip.
			return ( type );
		} /* TIDeviceTypeFromDocType */



		/// <summary>
		/// NoteFolioUtils.GetVarsFromDevice: A wrapper function for downloading a zstate
		/// variable from the calculator.
		/// </summary>
		/// <returns> True if variable succesfully downloaded</returns>

		public static bool GetVarsFromDevice(Form parent, TIVARLib.IVar[] vars, ref ArrayList varPath)
		{


			// lock the device mutex to make sure no other process is talking to the TI Device
			if (!NoteFolioUtils.LockDeviceMutex())
			{
				// The named mutex is waited on for up to five seconds. On timeout the busy message
				// is shown and nothing is unlocked, because nothing was acquired.
				NoteFolioUtils.ShowErrorMessage(parent, null, "ERR_COM_BUSY");
				return false;
			}

			TIDETECTLib.ISpy2 iSpy2 = new TIDETECTLib.Spy();
			TIDETECTLib.ILink theLink = null;


			try
			{
				int iErrorCode = 0;
				//first try to get the device
				try
				{
					// An exception from GetDefaultDevice leaves no link, so FindDevice below
					// lets the user choose the device.
					iErrorCode = iSpy2.GetDefaultDevice(ref theLink);
				}
				catch
				{
					theLink = null;
				}
				//if we don't have the device from the default - get a new one

				if (theLink == null)
				{
					// A COMException from FindDevice is handled by the catch below: it shows the
					// message, releases both COM objects and frees the mutex.
					iErrorCode =  iSpy2.FindDevice((int)(parent.Handle), ref theLink);
				}

			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				//catch if the calc is unplugged
				NoteFolioUtils.ShowErrorMessage(parent, ex, null);
				if (iSpy2 != null) 
					Marshal.ReleaseComObject (iSpy2);
				if (theLink != null) 
					Marshal.ReleaseComObject (theLink);
				UnlockDeviceMutex();
				return false;

			}

			// Every exit after a successful lock calls UnlockDeviceMutex, keeping the lock
			// balanced with the single acquire above.
			if (theLink == null)
			{
				if (iSpy2 != null) 
					Marshal.ReleaseComObject (iSpy2);
				UnlockDeviceMutex();
				return false;
			}

			//get a stream in preparation for our file transfer
			ISeqStream streamDest = null;

			TITRANSFERLib.ITIDataTransfer  iTITransfer;


			try
			{
				// The stream is fetched before the transfers, inside the try so that a failure,
				// such as a calculator unplugged after detection, frees the device as well; it
				// is closed on both the success path and the failure path.
				theLink.GetStream(ref streamDest);
				iTITransfer = new TITRANSFERLib.TIDataTransfer();
				TITRANSFERLib.IVar[]  iTIVar = new TITRANSFERLib.IVar[vars.Length];


				for (int i = 0; i < vars.Length; i ++)
				{
					iTIVar[i]=(TITRANSFERLib.IVar)vars[i];
					// Each variable is copied to a file one at a time and its file path is
					// appended to varPath in the same order as vars. If a later transfer fails,
					// the paths already added stay in varPath.
					iTITransfer.CalcToFile((TITRANSFERLib.ILink)theLink, ref iTIVar[i], 1);
					varPath.Add(iTIVar[i].GetFile());

				}
				if (iTITransfer != null) 
					Marshal.ReleaseComObject (iTITransfer);
				if (iSpy2 != null) 
					Marshal.ReleaseComObject (iSpy2);
				if (theLink != null) 
					Marshal.ReleaseComObject (theLink);
				// On success the mutex is released before the stream is closed below.
				UnlockDeviceMutex();
			}
			catch
			{
				// this was occuring on read-only variables....  Return error so that the application 
				// can alert the user
				if (streamDest != null)
					streamDest.Close();
				if (iSpy2 != null) 
					Marshal.ReleaseComObject (iSpy2);
				if (theLink != null) 
					Marshal.ReleaseComObject (theLink);
				UnlockDeviceMutex();
				// A failure in any transfer, such as a read-only variable, returns false after the
				// stream, spy, link and mutex have been cleaned up.
				return false;
			}
			//now we're done downloading
			streamDest.Close();
			return true;
		} 

		/// <summary>
		/// Function to utilize the resource manager to get strings 
		/// from the GlobalRes.resx file
		/// </summary>

		public static string LoadString( string strKeyName )
		{
			string strResult = "";

            // A new ResourceManager is created on every call, reading the GlobalRes resources from
            // the assembly that contains _frmMainWindow. GetString returns null for an unknown
            // key.
            ResourceManager rm = new ResourceManager("LormeRio.GlobalRes",  Assembly.GetAssembly(typeof(_frmMainWindow)));
            strResult = rm.GetString(strKeyName);


            return strResult;
		} /* LoadString */

        
        /// <summary>
        /// Lazily creates a named mutex that starts unowned. Because the mutex is named, every
        /// process using the same name shares one lock on the device.
        /// </summary>
        public static Mutex DeviceMutex
		{
            get
            {
				if (deviceMutex != null)
					return deviceMutex;
				// if no mutex instance, create a new one.  Since we are promising the mutex to all of our processes
				// it should live forever !
				deviceMutex = new Mutex(false, @"TITransferMutex{F53CC0D6-7B57-4367-B3E6-90B9EF34A5FE}");
				// Later calls return the same instance, so all lock and unlock calls in this
				// process go through one Mutex object.
				return deviceMutex;
			}
        }

		/// <summary>
		/// LockDeviceMutex
		/// Protects the device from multiple accesses
		/// </summary>

		public static bool LockDeviceMutex()
		{
			Mutex mac = DeviceMutex;
			// Returns true if ownership is obtained within 5000 ms, false if the wait times out. A
			// true result must be paired with exactly one UnlockDeviceMutex call on the same
			// thread.
			return mac.WaitOne(5000, false);
		} // LockDeviceMutex


		/// <summary>
		/// UnlockDeviceMutex
		/// Unlocks the mutex so that other processes can access the device
		/// </summary>
		public static void UnlockDeviceMutex()
		{
			Mutex mac = DeviceMutex;
			// ReleaseMutex throws if the calling thread does not own the mutex, so this may only
			// follow a successful LockDeviceMutex.
			mac.ReleaseMutex();
		} // UnlockDeviceMutex


		/// <summary>
		/// NoteFolioUtils.ShowErrorMessage
		/// </summary>

		public static void ShowErrorMessage(Form parent, Exception ErrException, string strErr)
		{
			//get the string for the errMsg
			string errMsg = "";
			// An exception's message takes precedence; otherwise strErr is treated as a resource
			// key and looked up.
			if( null == ErrException )
				errMsg = LoadString( strErr );
			else
				errMsg = ErrException.Message;

			// If the key has no resource text, the raw key is shown, so an unknown "ERR_COM_BUSY"
			// is displayed as those exact characters.
			if( "" == errMsg || null == errMsg )
				errMsg = strErr;


            // present the message to the user:
			// MessageBox is modal in front of the parent when one is given
			MessageBox.Show( parent, errMsg, "TI NoteFolio Creator");
		}

		/// <summary>
		/// Holds the device lock and disables the main window while FindDevice lets the user choose
		/// a device. COM errors are ignored, and it returns true whenever the lock was obtained.
		/// </summary>
		public static bool SelectDevice(Form parent)
		{
			// lock the device mutex to make sure no other process is talking to the TI Device
			if (!LockDeviceMutex())
			{
				ShowErrorMessage(parent, null, "ERR_COM_BUSY");
				return false;
			}

			if (parent.Name != "_frmMainWindow")
				((_frmMainWindow)parent.MdiParent).Enabled = false;
			else
				parent.Enabled = false;

			ISpy2 iSpy2;
			iSpy2 = new Spy();

			ILink theLink = null;
			try
			{
				// FindDevice runs with the form handle as owner; if it throws a COMException,
				// theLink stays null and the stream step is skipped.
				iSpy2.FindDevice((int) parent.Handle, ref theLink);
			}
			catch (COMException)
			{
			}

			if (theLink!= null)
			{
				ISeqStream destStream = null;
				// A stream is opened on the chosen link and closed at once, without any data being
				// sent.
				theLink.GetStream(ref destStream);
				if (destStream != null)
				{
					destStream.Close();
				}
			}

			// The lock is released before the window is re-enabled.
			UnlockDeviceMutex();

			if (parent.Name != "_frmMainWindow")
				((_frmMainWindow)parent.MdiParent).Enabled = true;
			else
				parent.Enabled = true;


            return true;
		}


		/// <summary>
		/// Checks for an owner file with a "~$" prefix beside the document, in three variants. For
		/// "C:\Dir\Report.doc", pathLength is 7 and the candidates are "C:\Dir\~$Report.doc",
		/// "C:\Dir\~$port.doc" and "C:\Dir\~$eport.doc". If any exists, an error is shown and the
		/// method returns false.
		/// </summary>
		public static bool ValidWordDocument(string strFileName)
		{
			//attempt to see if there's a ~$MyFile.ext			
			try
			{
				//insert the tilde $ into the second to last place
				int pathLength = strFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1;
				//original path = c:\MyFolder\myFile.ext - last index should be 3
				//if last index is already in the second to last place - delete it
				string tempFileName = strFileName.Insert(pathLength, "~$");
				// The second and third variants drop two and one characters after the "~$" prefix.
				// With no backslash, pathLength is 0 and the prefix goes at the very start.
				string tempFileName2 = tempFileName.Remove(pathLength+2, 2);
				string tempFileName3 = tempFileName.Remove(pathLength+2, 1);

				if(System.IO.File.Exists(tempFileName)
					||System.IO.File.Exists(tempFileName2)
					||System.IO.File.Exists(tempFileName3))
				{
					ShowErrorMessage(null, null, "ERR_CONVERT_WORD_DOC");
					return false;
				}

				return true;
			}
			catch
			{
				// Any exception, such as Remove running past the end of a one-character file name,
				// also yields false.
				return false;
			}
		}
	
		public static byte[] GetDataFromVar(TIVARLib.IVar var)
		{
			// The data comes back as a COM variant. Only a byte array is returned; any other
			// payload gives null.
			object objVariant = var.GetDataVARIANT();
			if (objVariant is byte[])
			{
				return (byte[])objVariant;
			}
			return null;
		}
		/// <summary>
		/// Either returns true or throws an Exception carrying the ERR_SUPPORT text; it never
		/// returns false. Names are compared exactly and case-sensitively against this list.
		/// </summary>
		public static bool VerifySupportedCalc(string strCalcName)
		{

			//make sure this is a version of the product known to us
			if(strCalcName == "TI92Plus" 
				|| strCalcName == "TI-92P" 
				|| strCalcName == "TI83Plus" 
				|| strCalcName == "TI-83P" 
				|| strCalcName == "TI-83PSE" 
				|| strCalcName == "TI83PlusSE" 
				|| strCalcName == "TI89" 
				|| strCalcName == "TI-89"
				|| strCalcName == "TI-89T" 
				|| strCalcName == "TI89Plus" 
				|| strCalcName == "V200" 
				|| strCalcName == "V-200"
				|| strCalcName == "TI-84"
				|| strCalcName == "TI-84P"
				|| strCalcName == "TI-84PSE"
				|| strCalcName == "TI84Plus"
				|| strCalcName == "TI84PlusSE"
				)
			{
				return true;
			}
			else
			{
				throw new System.Exception(LoadString("ERR_SUPPORT"));
			}
		}

		/// <summary>
		/// Returns false only for the listed 83/84-family names; every other string, including
		/// unknown names, gives true.
		/// </summary>
		public static bool IsCalc68K(string strCalcName)
		{
			if (strCalcName == "TI83Plus"
				|| strCalcName == "TI83PlusSE"
				|| strCalcName == "TI84Plus" 
				|| strCalcName == "TI84PlusSE" 
				|| strCalcName == "TI-83P" 
				|| strCalcName == "TI83Plus" 
				|| strCalcName == "TI-83PSE" 
				|| strCalcName == "TI-84"
				|| strCalcName == "TI-84P"
				|| strCalcName == "TI-84PSE")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the application file name for a model, or "" for an unlisted name; V200 names
		/// get the same file name as the 92 Plus.
		/// </summary>
		public static string AppNameFromDevice(string strCalcName)
		{
			
			string strAppName;
			if(strCalcName == "TI92Plus" || strCalcName == "TI-92P")
			{
				strAppName = "TINotes.9xk";
			}
			else if (strCalcName == "TI-83PSE" || strCalcName == "TI-83P" || strCalcName == "TI83Plus" || strCalcName == "TI83PlusSE" 
				|| strCalcName == "TI-84"
				|| strCalcName == "TI-84P"
				|| strCalcName == "TI-84PSE"
				|| strCalcName == "TI84Plus"
				|| strCalcName == "TI84PlusSE")
			{
				strAppName = "NoteFlio.8xk";
			}
			else if (strCalcName == "TI89" || strCalcName == "TI-89" || strCalcName == "TI-89T")
			{
				strAppName = "TINotes.89k";
			}
			else if (strCalcName == "V200" || strCalcName == "V-200")
			{
				strAppName = "TINotes.9xk";
			}
			else
			{
				strAppName = "";
			}

			return strAppName;
		}



		/// <summary>
		/// A non-null calculator name decides the type by itself. Only the spellings listed here
		/// are recognised, and any other name gives UNKNOWN without looking at the file name. When
		/// strCalcName is null, strFileName must not be null.
		/// </summary>
		public static TIDEVICETYPE GetTIDeviceType(string strCalcName, string strFileName)
		{

			TIDEVICETYPE type;
			if(strCalcName != null)
			{
				if(strCalcName == "TI-92P")
				{
					type = TIDEVICETYPE.DEVICE_TYPE_92PLUS;
				}

				else if (strCalcName == "TI-83PSE" || strCalcName == "TI-83P" || strCalcName == "TI83Plus" || strCalcName == "TI83PlusSE")
				{
					type = TIDEVICETYPE.DEVICE_TYPE_83PLUS;
				}
					else if (strCalcName == "TI-84" 
						|| strCalcName == "TI-84P" 
						|| strCalcName == "TI-84PSE" 
						|| strCalcName == "TI84Plus" 
						|| strCalcName == "TI84PlusSE")
				{
					// The 84-family names map to the USB variant of the 83 Plus device type, while
					// the 83-family names map to the plain one.
					type = TIDEVICETYPE.DEVICE_TYPE_83PLUS_USB;
				}
				
				else if (strCalcName == "TI-89")
				{
					type = TIDEVICETYPE.DEVICE_TYPE_89;
				}
				else if (strCalcName == "TI-89T")
				{
					type = TIDEVICETYPE.DEVICE_TYPE_89_USB;
				}
				else if (strCalcName == "V200")
				{
					type = TIDEVICETYPE.DEVICE_TYPE_92AMS;
				}
				else
				{
					type = TIDEVICETYPE.DEVICE_TYPE_UNKNOWN;
				}
			}
				
			else
			{
				//we haven't detected a calc, so figure out the type by the file extension
				int lastIndex = 0;
				
				//macs are case SENSITIVE
				strFileName = strFileName.ToLower();
				
				//for a .9xy file
				int index = strFileName.IndexOf(@".9xy", 0, strFileName.Length);
				// Only the first occurrence is checked, and it must end the name with at least one
				// character before the dot: "notes.8XV" lowercases to "notes.8xv", index 5 + 4 =
				// length 9, so it matches, while "a.8xv.bak" does not.
				lastIndex = index;
				if ((index > 0) && (strFileName.Length == lastIndex + 4))
				{
					type = TIDEVICETYPE.DEVICE_TYPE_92PLUS;
				}
				else
				{
					//for a .8xv file
					index = strFileName.IndexOf(@".8xv", 0, strFileName.Length);
					lastIndex = index;
					if ((index > 0) && (strFileName.Length == lastIndex + 4))
					{
						type = TIDEVICETYPE.DEVICE_TYPE_83PLUS;
					}
					else
					{
						//for a .89y file
						index = strFileName.IndexOf(@".89y", 0, strFileName.Length);
						lastIndex = index;
						if ((index > 0) && (strFileName.Length == lastIndex + 4))
						{
							type = TIDEVICETYPE.DEVICE_TYPE_89;
						}
						//for a .v2y file
						else
						{
							index = strFileName.IndexOf(@".v2y", 0, strFileName.Length);
							lastIndex = index;
							if ((index > 0) && (strFileName.Length == lastIndex + 4))
							{
								type = TIDEVICETYPE.DEVICE_TYPE_92AMS;
							}						
							else
							{
								type = TIDEVICETYPE.DEVICE_TYPE_UNKNOWN;
							}			
						}
					}
				}
			}

            // When the type comes from the file name, ".v2y" gives DEVICE_TYPE_92AMS, matching the
            // Voyage 200 mapping in TIDeviceTypeFromDocType.
            return type;
		}

		public static DocDataType GetDocDataType(TIDEVICETYPE deviceType)
		{
			// Both the USB and the non-USB device variants map to the same appvar type. Device
			// types not listed here give TIUNKNOWN.
			DocDataType type = DocDataType.TIUNKNOWN;
			if (deviceType == TIDEVICETYPE.DEVICE_TYPE_92PLUS)
			{
				type = DocDataType.TI92PAPPVAR;
			}
			else if (deviceType == TIDEVICETYPE.DEVICE_TYPE_83PLUS)
			{
				type = DocDataType.TI83PAPPVAR;
			}
			else if (deviceType == TIDEVICETYPE.DEVICE_TYPE_83PLUS_USB)
			{
				type = DocDataType.TI83PAPPVAR;
			}
			else if (deviceType == TIDEVICETYPE.DEVICE_TYPE_89)
			{
				type = DocDataType.TI89APPVAR;
			}
			else if (deviceType == TIDEVICETYPE.DEVICE_TYPE_89_USB)
			{
				type = DocDataType.TI89APPVAR;
			}
			else if (deviceType == TIDEVICETYPE.DEVICE_TYPE_92AMS)
			{
				type = DocDataType.TIVOYAGE200APPVAR;
			}	
			else if (deviceType ==TIDEVICETYPE.DEVICE_TYPE_PC)
			{
				type = DocDataType.TITEXTFILE;
			}
			return type;

		}

		/// <summary>
		/// Backing field for DeviceMutex; it stays null until the property is first read, so code
		/// should always go through the property.
		/// </summary>
		protected static System.Threading.Mutex deviceMutex = null;


		/// <summary>
		/// Public static flag that starts false and is shared by everything in the process; this
		/// class neither reads nor sets it.
		/// </summary>
		public static bool boolIsProcessing = false;
	}//NoteFolioUtils



	/// <summary>
	/// String constants naming the cable kinds.
	/// </summary>
	public class StreamTypes
	{
		public const string CableBlackString = "SerialBlack";
		public const string CableGrayString = "SerialGray";
		public const string CableUSBString = "USB";
	}


}//namespace LormeRio
