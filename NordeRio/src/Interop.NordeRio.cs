/*
 * Declares the managed view of a native calculator-link component and its event hookup. ILink is
 * the main entry point: most of its calls take an IVar that describes one variable (device, name,
 * type, dimensions, value, file, raw bytes), and ISeqStream carries raw byte traffic fetched or
 * set through ILink. _IVarExEvents_EventProvider finds the component's connection point for the
 * _IVarExEvents interface, and _IVarExEvents_SinkHelper objects are the receivers it manages.
 * Every interface member is dispatched by its DispId, and [MarshalAs] sets how strings (BSTR),
 * objects (VARIANT) and interfaces cross the boundary.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Collections;
using System;
namespace NordeRio
{
	/// <summary>
	/// With ClassInterfaceType.None no class interface is generated, so COM sees this object only
	/// through _IVarExEvents.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IVarExEvents_SinkHelper : _IVarExEvents
	{
		/// <summary>
		/// Cookie for this sink's connection, kept public so the provider can read and set it; it
		/// is zero until a value is assigned.
		/// </summary>
		public int m_dwCookie;

		internal _IVarExEvents_SinkHelper()
		{
			m_dwCookie = 0;
		}
	}

	internal sealed partial class _IVarExEvents_EventProvider : _IVarExEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once in the constructor from the caller's object; the cast fails there if that
		/// object does not implement the container interface.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Sink helpers held by this provider; stays null until Init runs.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Connection point for the event interface, found by Init; also null before Init, so Init
		/// must run before anything uses it.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Builds the event interface id from the 16-byte table, asks the container for its
		/// connection point, and resets the sink list to empty.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint connectionPoint = null;
			Guid guid = new Guid(new byte[16]
			{
				16,
				118,
				84,
				239,
				23,
				222,
				155,
				74,
				178,
				148,
				0,
				103,
				123,
				225,
				129,
				115
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			m_ConnectionPoint = connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Only stores the container; no connection point is looked up here, so construction does
		/// not touch the component's event machinery.
		/// </summary>
		public _IVarExEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
		}

		/// <summary>
		/// Runs the provider's Finalize teardown directly, then tells the GC not to finalize this
		/// object again, so the teardown is not repeated.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// The component's event source interface, the one Init asks the connection point for; it has
	/// no members.
	/// </summary>
	[ComImport]
	[Guid("EF547610-DE17-4A9B-B294-00677BE18173")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(4096)]
	public interface _IVarExEvents
	{
	}

	/// <summary>
	/// The .NET event side of _IVarExEvents, served by _IVarExEvents_EventProvider; it has no
	/// members.
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(_IVarExEvents), typeof(_IVarExEvents_EventProvider))]
	public interface _IVarExEvents_Event
	{
	}

	[ComImport]
	[Guid("BC682801-72D8-11D1-A036-00062914C50F")]
	[TypeLibType(4160)]
	public interface ILink
	{
		/// <summary>
		/// InternalCall with ComImport means each call goes through the COM interface slot, never
		/// through a managed body.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void AdviseStream([In] ti_stream_types eStreamType, [In][MarshalAs(UnmanagedType.BStr)] string sStreamValue);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void GetStatus([MarshalAs(UnmanagedType.BStr)] out string psCalcName, [Out] IntPtr plFreeMem, [MarshalAs(UnmanagedType.Struct)] out object pDirectory, [Out] IntPtr plElements, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string psTag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void GetScreen([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void GetVariable([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void SendVariable([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void LoadVariable([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void SaveVariable([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void SendKey([In][MarshalAs(UnmanagedType.BStr)] string sKeyStrokes);

		/// <summary>
		/// Busy state comes back as an int flag through the out parameter, not as a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void IsBusy(out int pBool);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		[TypeLibFunc(0x40)]
		void AdviseModule([In] int lReserved1, [In] int lReserved2, [In] int lReserved3, [In] int lReserved4);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		void SetStream([In][MarshalAs(UnmanagedType.Interface)] ISeqStream pISeqStream);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void GetStream([MarshalAs(UnmanagedType.Interface)] out ISeqStream ppISeqStream);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		void GetInfoInsideFile([In][MarshalAs(UnmanagedType.BStr)] string sFileName, [MarshalAs(UnmanagedType.BStr)] out string psName, out ti_data_types pType);
	}

	[ComImport]
	[TypeLibType(4160)]
	[Guid("3DD2EB84-4F86-11D1-A036-0004AC24DBFA")]
	public interface ISeqStream
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void Read(out byte pv, [In] int cb, out int pcbRead);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void Write(out byte pv, [In] int cb, out int pcbWritten);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void AdvisePort([In][MarshalAs(UnmanagedType.BStr)] string bstrPort);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Close();
	}

	[ComImport]
	[Guid("384EBDD0-5F99-11D1-B01F-00062914C50F")]
	[TypeLibType(4160)]
	public interface IVar
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDevice();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		ti_data_types GetType();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void SetType([In] ti_data_types nType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void SetName([In][MarshalAs(UnmanagedType.BStr)] string sVarName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetValue();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void SetValue([In][MarshalAs(UnmanagedType.Struct)] object Info);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void GetDim(out int plRow, out int plCol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void SetDim([In] int lRow, [In] int lCol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void Create([In][MarshalAs(UnmanagedType.BStr)] string sDevice, [In] ti_data_types nType, [In][MarshalAs(UnmanagedType.BStr)] string sVarName, [In][MarshalAs(UnmanagedType.Struct)] object Info, [In] int lRow, [In] int lCol, [In] int lSize);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		int IsArray();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		int IsNumeric();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		int IsEmpty();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		int IsComplex();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		int GetSize();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		void SetSize([In] int lSize);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFile();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		void SetFile([In][MarshalAs(UnmanagedType.BStr)] string sFile);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		int GetHandle();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		ushort GetVARTYPE();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		void Copy([In][MarshalAs(UnmanagedType.Interface)] IVar pVar);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		void CreateWithData([In][MarshalAs(UnmanagedType.BStr)] string sDevice, [In] ti_data_types nType, [In][MarshalAs(UnmanagedType.BStr)] string sVarName, [In][MarshalAs(UnmanagedType.Struct)] object Info, [In] int lRow, [In] int lCol, [In] int lSize, [In] ref byte pucRawData, [In] int lDataLength);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		byte GetData();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(24)]
		int GetDataLength();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		void CreateEx([In][MarshalAs(UnmanagedType.BStr)] string sDevice, [In][MarshalAs(UnmanagedType.BStr)] string sType, [In][MarshalAs(UnmanagedType.BStr)] string sVarName, [In][MarshalAs(UnmanagedType.Struct)] object Info, [In] int lRow, [In] int lCol, [In] int lSize, [In] ref byte BCD, [In] int lBCDSize);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		void LockVar();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		void UnlockVar();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		int IsVarLocked();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		void SetMemoryType([In] byte bMemoryType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		byte GetMemoryType();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		byte GetProgramType();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		void SetProgramType([In] byte bProgType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		void SetTag([In][MarshalAs(UnmanagedType.BStr)] string sTag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		void GetTag([MarshalAs(UnmanagedType.BStr)] out string psTag);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(35)]
		int IsLockStateSet();
	}
}
