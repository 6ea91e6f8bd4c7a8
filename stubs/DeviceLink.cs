/*
 * Stand-ins for the calculator detection library (TIDETECTLib), the data transfer library
 * (TITRANSFERLib) and the variable library (TIVARLib). They work on the calculator folder of
 * Calculator.cs: detection finds the calculator when that folder is set and reports the model
 * name it holds, the link and its stream stand for the cable to it, and the transfer copies a
 * variable from it into the device-edit folder (TI.Utils.Util.DeviceEditFolder), where the
 * program opens it as a new document.
 * The link reaches the program as a plain COM object built here (a vtable of delegates), so that
 * the program can release it with Marshal.ReleaseComObject and cast it to the transfer library's
 * link, which carries the same Guid.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LormeRio.Stubs;

namespace TIDETECTLib
{
	[ComImport, Guid(DeviceLink.LinkGuid), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILink
	{
		void GetStream([In, Out, MarshalAs(UnmanagedType.Interface)] ref ISeqStream ppStream);
	}

	[ComImport, Guid(DeviceLink.StreamGuid), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISeqStream
	{
		void Close();
	}

	[ComImport, Guid("8DB47C76-5B24-44A0-A1DC-16813DB0B95A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISpy2
	{
		/// <summary>
		/// Returns 0 with the link of the calculator in use, or an error code with no link.
		/// </summary>
		int GetDefaultDevice([In, Out, MarshalAs(UnmanagedType.Interface)] ref ILink ppLink);

		int FindDevice(int hwndOwner, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ILink ppLink);

		void LastUsedSettings(ref string psProduct, ref string psFirmware, ref string psModel);

		void ShowCommSettings(ref string psEmulator, ref string psUser, ref string psParameters);
	}

	[ComImport, Guid("8DB47C76-5B24-44A0-A1DC-16813DB0B95A"), CoClass(typeof(SpyClass))]
	public interface Spy : ISpy2
	{
	}

	[ComImport, Guid("A922C6F2-1FBD-4E54-80AD-A5F5E971AF28"), ClassInterface(ClassInterfaceType.None)]
	public class SpyClass : Spy
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int GetDefaultDevice([In, Out, MarshalAs(UnmanagedType.Interface)] ref ILink ppLink);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int FindDevice(int hwndOwner, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ILink ppLink);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void LastUsedSettings(ref string psProduct, ref string psFirmware, ref string psModel);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void ShowCommSettings(ref string psEmulator, ref string psUser, ref string psParameters);
	}

	/// <summary>
	/// Server behind SpyClass: the one calculator there can be is the folder of Calculator.cs.
	/// </summary>
	public class SpyServer : ISpy2
	{
		public int GetDefaultDevice(ref ILink ppLink)
		{
			ppLink = null;
			if (Calculator.Folder == null)
				return 1;
			ppLink = (ILink)Marshal.GetObjectForIUnknown(DeviceLink.Create());
			return 0;
		}

		/// <summary>
		/// The interactive search, owned by the given window. There is nothing to choose from but
		/// the one folder, so this finds what GetDefaultDevice finds, and tells the user when no
		/// calculator answers.
		/// </summary>
		public int FindDevice(int hwndOwner, ref ILink ppLink)
		{
			int intError = GetDefaultDevice(ref ppLink);
			if (ppLink == null)
				MessageBox.Show(Control.FromHandle((IntPtr)hwndOwner), "No calculator was found. Connect a calculator and try again.", "Find Device", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return intError;
		}

		public void LastUsedSettings(ref string psProduct, ref string psFirmware, ref string psModel)
		{
			psModel = Calculator.Folder == null ? null : Calculator.Model;
		}

		/// <summary>
		/// A folder has no cable, port or speed to set, so there are no settings to show.
		/// </summary>
		public void ShowCommSettings(ref string psEmulator, ref string psUser, ref string psParameters)
		{
		}
	}

	/// <summary>
	/// The stream of a link; closing it ends the session with the calculator.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class SeqStream : ISeqStream
	{
		public bool boolClosed;

		public void Close()
		{
			boolClosed = true;
		}
	}
}

namespace TITRANSFERLib
{
	[ComImport, Guid(DeviceLink.LinkGuid), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILink
	{
		void GetStream([In, Out, MarshalAs(UnmanagedType.Interface)] ref TIDETECTLib.ISeqStream ppStream);
	}

	[ComImport, Guid("E168AC29-E22F-40A1-A278-B55157B11A85"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVar
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFile();
	}

	[ComImport, Guid("77928C3D-383B-406B-8B55-C71868598087"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITIDataTransfer
	{
		/// <summary>
		/// Copies the variable that pVar names from the calculator behind the link into a file,
		/// which pVar then gives with GetFile. pVar is a plain ref: Mono drops a managed object
		/// passed in through an [In, Out] interface parameter.
		/// </summary>
		void CalcToFile([In, MarshalAs(UnmanagedType.Interface)] ILink pLink, ref IVar pVar, int bOverwrite);
	}

	[ComImport, Guid("77928C3D-383B-406B-8B55-C71868598087"), CoClass(typeof(TIDataTransferClass))]
	public interface TIDataTransfer : ITIDataTransfer
	{
	}

	[ComImport, Guid("EDF8C8A0-DDE4-41B7-8705-D47A22DA1004"), ClassInterface(ClassInterfaceType.None)]
	public class TIDataTransferClass : TIDataTransfer
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void CalcToFile([In, MarshalAs(UnmanagedType.Interface)] ILink pLink, ref IVar pVar, int bOverwrite);
	}

	/// <summary>
	/// Server behind TIDataTransferClass.
	/// </summary>
	public class DataTransferServer : ITIDataTransfer
	{
		public void CalcToFile(ILink pLink, ref IVar pVar, int bOverwrite)
		{
			TIVARLib.TIVarClass var = (TIVARLib.TIVarClass)pVar;
			string strSource = Calculator.Folder == null ? null : Calculator.FindVariable(var.Name);
			if (strSource == null)
				throw new FileNotFoundException("The calculator holds no variable " + var.Name);
			string strTarget = Path.Combine(TI.Utils.Util.DeviceEditFolder, Path.GetFileName(strSource));
			if (bOverwrite == 0 && File.Exists(strTarget))
				throw new IOException(strTarget + " exists");
			Directory.CreateDirectory(TI.Utils.Util.DeviceEditFolder);
			File.Copy(strSource, strTarget, true);
			var.File = strTarget;
		}
	}
}

namespace TIVARLib
{
	[ComImport, Guid("CB46DA9E-8FC3-4246-872C-9A4DE8838AF0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVar
	{
		/// <summary>
		/// The variable's file, as bytes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetDataVARIANT();
	}

	/// <summary>
	/// One variable on the calculator, named by Name; the transfer fills in its file. COM visible,
	/// since it is handed to the transfer through COM.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.None)]
	public class TIVarClass : IVar, TITRANSFERLib.IVar
	{
		public string Name;
		public string File;

		public object GetDataVARIANT()
		{
			return System.IO.File.ReadAllBytes(File);
		}

		public string GetFile()
		{
			return File;
		}
	}
}

namespace LormeRio.Stubs
{
	/// <summary>
	/// Builds the link as a COM object of its own: unmanaged memory whose first word points to a
	/// vtable of QueryInterface, AddRef, Release and GetStream, each a delegate kept alive here.
	/// It answers to IUnknown and to the link Guid that both libraries declare.
	/// </summary>
	public static class DeviceLink
	{
		public const string LinkGuid = "683AE623-7C36-4750-A732-D4304599E776";
		public const string StreamGuid = "66F4A022-F4BE-4667-8DF2-AD5DA9F85B94";

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		delegate int QueryInterfaceCall(IntPtr pThis, ref Guid riid, out IntPtr ppv);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		delegate int CountCall(IntPtr pThis);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		delegate int GetStreamCall(IntPtr pThis, ref IntPtr ppStream);

		const int E_NOINTERFACE = unchecked((int)0x80004002);
		static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
		static readonly QueryInterfaceCall queryInterface = QueryInterface;
		static readonly CountCall addRef = AddRef;
		static readonly CountCall release = Release;
		static readonly GetStreamCall getStream = GetStream;
		static IntPtr vtable;

		/// <summary>
		/// A new link with a reference count of one.
		/// </summary>
		public static IntPtr Create()
		{
			if (vtable == IntPtr.Zero)
			{
				vtable = Marshal.AllocHGlobal(4 * IntPtr.Size);
				Delegate[] slots = { queryInterface, addRef, release, getStream };
				for (int i = 0; i < slots.Length; i++)
					Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(slots[i]));
			}
			IntPtr pLink = Marshal.AllocHGlobal(2 * IntPtr.Size);
			Marshal.WriteIntPtr(pLink, vtable);
			Marshal.WriteIntPtr(pLink, IntPtr.Size, (IntPtr)1);
			return pLink;
		}

		static int QueryInterface(IntPtr pThis, ref Guid riid, out IntPtr ppv)
		{
			if (riid == IID_IUnknown || riid == new Guid(LinkGuid))
			{
				AddRef(pThis);
				ppv = pThis;
				return 0;
			}
			ppv = IntPtr.Zero;
			return E_NOINTERFACE;
		}

		static int AddRef(IntPtr pThis)
		{
			int intCount = (int)Marshal.ReadIntPtr(pThis, IntPtr.Size) + 1;
			Marshal.WriteIntPtr(pThis, IntPtr.Size, (IntPtr)intCount);
			return intCount;
		}

		static int Release(IntPtr pThis)
		{
			int intCount = (int)Marshal.ReadIntPtr(pThis, IntPtr.Size) - 1;
			Marshal.WriteIntPtr(pThis, IntPtr.Size, (IntPtr)intCount);
			if (intCount == 0)
				Marshal.FreeHGlobal(pThis);
			return intCount;
		}

		static int GetStream(IntPtr pThis, ref IntPtr ppStream)
		{
			ppStream = Marshal.GetComInterfaceForObject(new TIDETECTLib.SeqStream(), typeof(TIDETECTLib.ISeqStream));
			return 0;
		}
	}
}
