/*
 * Stand-in for the Sentry spelling engine (SentryASC), a COM object since the program releases
 * it. It keeps the lexicon paths and file lists it is given. The engine checks only under a valid
 * licence key; this stand-in takes no key as valid, so CheckCtrlDlg always refuses with -1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SentryASC
{
	[ComImport, Guid("F1F806E4-E655-4C3C-9970-04BFD44C3905"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISpellChecker
	{
		void SetKey(int lKey);
		void SetMainLexPath([MarshalAs(UnmanagedType.BStr)] string sPath);
		void GetMainLexFiles([MarshalAs(UnmanagedType.Struct)] ref object pFiles);
		void SetMainLexFiles([MarshalAs(UnmanagedType.BStr)] string sFiles);
		void SetUserLexPath([MarshalAs(UnmanagedType.BStr)] string sPath);
		void GetUserLexFiles([MarshalAs(UnmanagedType.Struct)] ref object pFiles);
		void SetUserLexFiles([MarshalAs(UnmanagedType.BStr)] string sFiles);
		void SetHelpFile([MarshalAs(UnmanagedType.BStr)] string sFile);
		/// <summary>
		/// Checks the text of a control in the engine's dialog; a negative result means nothing
		/// was checked.
		/// </summary>
		short CheckCtrlDlg(int hwndParent, int hwndCtrl, int lOptions);
	}

	[ComImport, Guid("F1F806E4-E655-4C3C-9970-04BFD44C3905"), CoClass(typeof(SpellCheckerClass))]
	public interface SpellChecker : ISpellChecker
	{
	}

	[ComImport, Guid("EFC39E3F-E2C7-44F5-B49E-E2FC38950572"), ClassInterface(ClassInterfaceType.None)]
	public class SpellCheckerClass : SpellChecker
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetKey(int lKey);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetMainLexPath([MarshalAs(UnmanagedType.BStr)] string sPath);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetMainLexFiles([MarshalAs(UnmanagedType.Struct)] ref object pFiles);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetMainLexFiles([MarshalAs(UnmanagedType.BStr)] string sFiles);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetUserLexPath([MarshalAs(UnmanagedType.BStr)] string sPath);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetUserLexFiles([MarshalAs(UnmanagedType.Struct)] ref object pFiles);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetUserLexFiles([MarshalAs(UnmanagedType.BStr)] string sFiles);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetHelpFile([MarshalAs(UnmanagedType.BStr)] string sFile);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern short CheckCtrlDlg(int hwndParent, int hwndCtrl, int lOptions);
	}

	/// <summary>
	/// Server behind SpellCheckerClass.
	/// </summary>
	public class SpellCheckerServer : ISpellChecker
	{
		public string strMainLexPath, strMainLexFiles = "", strUserLexPath, strUserLexFiles = "", strHelpFile;
		public bool boolLicensed;

		/// <summary>
		/// No key is valid here, whatever its value.
		/// </summary>
		public void SetKey(int lKey)
		{
			boolLicensed = false;
		}

		public void SetMainLexPath(string sPath) { strMainLexPath = sPath; }
		public void GetMainLexFiles(ref object pFiles) { pFiles = strMainLexFiles; }
		public void SetMainLexFiles(string sFiles) { strMainLexFiles = sFiles; }
		public void SetUserLexPath(string sPath) { strUserLexPath = sPath; }
		public void GetUserLexFiles(ref object pFiles) { pFiles = strUserLexFiles; }
		public void SetUserLexFiles(string sFiles) { strUserLexFiles = sFiles; }
		public void SetHelpFile(string sFile) { strHelpFile = sFile; }

		public short CheckCtrlDlg(int hwndParent, int hwndCtrl, int lOptions)
		{
			return boolLicensed ? (short)0 : (short)-1;
		}
	}
}
