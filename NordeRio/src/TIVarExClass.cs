/*
 * Declares a .NET wrapper over a COM component that moves calculator variables between a connected
 * device and files, plus the enums its methods take. Every member of TIVarExClass is an extern
 * call that the runtime forwards to the COM object created from the class Guid, with BSTR, VARIANT
 * and interface marshaling set per parameter. Properties appear as get_/set_ pairs that share one
 * DispId, and a getter with no matching setter is read-only. The device type, stream, variable
 * name, data type, data, file name and tag are all properties on the one object, and the transfer,
 * lock and copy methods share them. Events come through the _IVarExEvents source interface named
 * in ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NordeRio
{
    // NordeRio CoClasses

    [ClassInterface(ClassInterfaceType.None),
     Guid("276D46AD-0CF7-4CA8-BD80-C35196C367AB"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("NordeRio._IVarExEvents\0\0")]
    [ComImport]
    public class TIVarExClass : NordeRio.IVarEx, NordeRio.TIVarEx, NordeRio._IVarExEvents_Event, NordeRio.IVarEx2
    {
        /// <summary>
        /// get_ILink and get_IVar have no setters at DispIds 1 and 2, so both are read-only, and
        /// each hands back a COM interface pointer wrapped for .NET use.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ILink get_ILink();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IVar get_IVar();

        /// <summary>
        /// StreamType picks the connection medium from ti_stream_types, and sStreamValue carries
        /// that medium's setting as a string. AdviseStream2 at DispId 23 does the same with the
        /// type given as a string.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AdviseStream(ti_stream_types StreamType, [In, MarshalAs(UnmanagedType.BStr)] string sStreamValue);

        /// <summary>
        /// Takes a caller-supplied ISeqStream as the stream, instead of naming one by type and
        /// value as AdviseStream does.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetStream([In, MarshalAs(UnmanagedType.Interface)] ISeqStream pStream);

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SendKey([In, MarshalAs(UnmanagedType.BStr)] string sKeyStrokes);

        /// <summary>
        /// plFreeMem and plElements are by-value IntPtrs, so the component receives the raw
        /// pointer. The caller must supply memory each one points to and read the values back from
        /// it after the call. psTag is in/out, so the string passed in can be replaced. pDirectory
        /// comes back as a VARIANT, so its .NET type depends on what the component stores.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetStatus(
            [Out, MarshalAs(UnmanagedType.BStr)] out string psCalcName,
            [Out] IntPtr plFreeMem,
            [Out, MarshalAs(UnmanagedType.Struct)] out object pDirectory,
            [Out] IntPtr plElements,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string psTag);

        /// <summary>
        /// DeviceType is read-write because its getter and setter share DispId 7. DeviceClass at
        /// DispId 8 has only a getter.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern TIDEVICETYPE get_DeviceType();

        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_DeviceType([In] TIDEVICETYPE pVal);

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern TIDEVICECLASS get_DeviceClass();

        /// <summary>
        /// Every argument is optional: an empty name, TI_Null as the data type and 0 for
        /// bShowProgress. The flag is an int rather than a bool, so it marshals as a plain 32-bit
        /// value.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LoadFromDevice([In, MarshalAs(UnmanagedType.BStr)] string sVarName = "", [In] ti_data_types DataType = ti_data_types.TI_Null, [In] int bShowProgress = 0);

        /// <summary>
        /// sVarName defaults to an empty string and bShowProgress to 0, the same defaults that
        /// LoadFromDevice uses.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SendToDevice([In, MarshalAs(UnmanagedType.BStr)] string sVarName = "", [In] int bShowProgress = 0);

        /// <summary>
        /// bLockFile defaults to 1, unlike the progress flags, which default to 0. LockFile and
        /// UnlockFile at DispIds 21 and 22 are the separate lock calls.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string sFileName = "", [In] int bLockFile = 1);

        /// <summary>
        /// Both flags default to 1. Because bAppendExt sits between the name and bLockFile, a
        /// positional caller must pass it in order to set bLockFile.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SaveToFile([In, MarshalAs(UnmanagedType.BStr)] string sFileName = "", [In] int bAppendExt = 1, [In] int bLockFile = 1);

        /// <summary>
        /// VarName is read-write at DispId 13 and marshals as a BSTR in both directions.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_VarName();

        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_VarName([In, MarshalAs(UnmanagedType.BStr)] string pVal);

        /// <summary>
        /// MemoryType is read-write at DispId 14 and takes a TIMEMORYTYPE value.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern TIMEMORYTYPE get_MemoryType();

        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_MemoryType([In] TIMEMORYTYPE psVal);

        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_FileName();

        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_FileName([In, MarshalAs(UnmanagedType.BStr)] string psVal);

        /// <summary>
        /// FileHandle and VarSize have getters only and come back as 32-bit ints.
        /// </summary>
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern int get_FileHandle();

        [DispId(17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern int get_VarSize();

        /// <summary>
        /// Tag is read-write at DispId 18. GetStatus also returns a tag through its psTag argument.
        /// </summary>
        [DispId(18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Tag();

        [DispId(18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_Tag([In, MarshalAs(UnmanagedType.BStr)] string psVal);

        /// <summary>
        /// LockVar and UnlockVar at DispIds 19 and 20 form a pair with no arguments. LockFile and
        /// UnlockFile follow the same pattern for files.
        /// </summary>
        [DispId(19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LockVar();

        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void UnlockVar();

        [DispId(21), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LockFile();

        [DispId(22), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void UnlockFile();

        [DispId(23), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AdviseStream2([MarshalAs(UnmanagedType.BStr)] string sStreamType, [MarshalAs(UnmanagedType.BStr)] string sStreamValue);

        /// <summary>
        /// Sets the device type from a name string. GetDeviceTypeFromString at DispId 57 converts
        /// the same kind of string but only returns the value.
        /// </summary>
        [DispId(24), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetDeviceTypeFromString([MarshalAs(UnmanagedType.BStr)] string sDevType);

        /// <summary>
        /// DispIds jump from 24 to 50 here. DataType is read-write and uses the ti_data_types
        /// values declared below.
        /// </summary>
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern ti_data_types get_DataType();

        [DispId(50), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_DataType([In] ti_data_types pVal);

        /// <summary>
        /// Data is a VARIANT, because UnmanagedType.Struct on an object means VARIANT. Its .NET
        /// type therefore depends on what the component stores, and set_Data marshals the caller's
        /// object back into a VARIANT.
        /// </summary>
        [DispId(51), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_Data();

        [DispId(51), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern void set_Data([In, MarshalAs(UnmanagedType.Struct)] object pVal);

        [DispId(52), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName] [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IVarData get_IVarData();

        /// <summary>
        /// The destination is typed as the TIVarEx interface, so any object that implements it,
        /// such as another TIVarExClass, can receive the copy.
        /// </summary>
        [DispId(53), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Copy([MarshalAs(UnmanagedType.Interface)] TIVarEx pDestTIVarEx);

        /// <summary>
        /// Takes the file name as an argument rather than reading the FileName property. It returns
        /// the variable name, device type and data type through out parameters.
        /// </summary>
        [DispId(54), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetInfoInsideFile([In, MarshalAs(UnmanagedType.BStr)] string sFileName, [Out, MarshalAs(UnmanagedType.BStr)] out string psVarName, out TIDEVICETYPE pDeviceType, out ti_data_types pDataType);

        /// <summary>
        /// The extension depends on both the data type and the device type, so the same
        /// ti_data_types value can map to different strings on different devices.
        /// </summary>
        [DispId(55), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDataTypeExtension(ti_data_types DataType, TIDEVICETYPE DeviceType);

        /// <summary>
        /// psVarName is in/out, so whatever the component writes back replaces the caller's string
        /// variable.
        /// </summary>
        [DispId(56), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ValidateVarName(ti_data_types DataType, TIDEVICETYPE DeviceType, [MarshalAs(UnmanagedType.BStr)] ref string psVarName);

        [DispId(57), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern TIDEVICETYPE GetDeviceTypeFromString([MarshalAs(UnmanagedType.BStr)] string sDeviceType);

        /// <summary>
        /// Converts in the opposite direction from GetDeviceTypeFromString, turning a TIDEVICETYPE
        /// into its string form.
        /// </summary>
        [DispId(58), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetStringFromDeviceType(TIDEVICETYPE DeviceType);

        /// <summary>
        /// Returns the Guid by value, as the CLSID for the device type that is passed in.
        /// </summary>
        [DispId(59), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern Guid GetLinkCLSIDFromDeviceType(TIDEVICETYPE DeviceType);

        /// <summary>
        /// Field names and values come back as two VARIANTs, and plElements receives the count as a
        /// plain out int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetFieldsFromFile(
            [In, MarshalAs(UnmanagedType.BStr)] string sFileName,
            [MarshalAs(UnmanagedType.Struct)] out object pFieldNames,
            [MarshalAs(UnmanagedType.Struct)] out object pFieldValues,
            out int plElements);

        /// <summary>
        /// All three arguments are passed by reference. plElements is in/out, so the count the
        /// caller supplies can be changed by the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFieldsInFile(
            [In, MarshalAs(UnmanagedType.BStr)] string sFileName,
            [In, MarshalAs(UnmanagedType.Struct)] ref object pFieldNames,
            [In, MarshalAs(UnmanagedType.Struct)] ref object pFieldValues,
            [In, Out] ref int plElements);
    }

    // NordeRio Interfaces

    /// <summary>
    /// The variable component's main interface. The class calls LoadFromFile and ValidateVarName
    /// reach the component through these slots, with the same DispIds and marshaling as the class.
    /// </summary>
    [ComImport, Guid("5BE24340-A029-4D78-84BA-57269A8B4D99"), TypeLibType(4160)]
    public interface IVarEx
    {
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string sFileName = "", [In] int bLockFile = 1);

        [DispId(56), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ValidateVarName(ti_data_types DataType, TIDEVICETYPE DeviceType, [MarshalAs(UnmanagedType.BStr)] ref string psVarName);
    }

    /// <summary>
    /// Coclass interface: "new TIVarEx()" creates a TIVarExClass, and it shares IVarEx's Guid.
    /// </summary>
    [ComImport, Guid("5BE24340-A029-4D78-84BA-57269A8B4D99"), CoClass(typeof(TIVarExClass))]
    public interface TIVarEx : IVarEx, _IVarExEvents_Event
    {
    }

    [ComImport, Guid("B1AEAD0C-1A1A-453E-A55D-9D5F2333EB15"), TypeLibType(4160)]
    public interface IVarEx2
    {
    }

    /// <summary>
    /// Returned by get_IVarData; no member of it is called.
    /// </summary>
    [ComImport, Guid("5E4E8C26-0D47-440E-98FB-5B1C195FB104"), TypeLibType(4160)]
    public interface IVarData
    {
    }

    // NordeRio Enums

    public enum ti_data_types
    {
        /// <summary>
        /// TI_Null = 0 is the default value of any ti_data_types variable and the default DataType
        /// for LoadFromDevice.
        /// </summary>
        TI_Null = 0,
        TI_All = 1,
        TI_AppVariable = 2,
        TI_AssemblyProgram = 3,
        TI_BackupImage = 4,
        TI_BaseCode = 5,
        TI_ComplexList = 6,
        TI_ComplexMatrix = 7,
        TI_ComplexNum = 8,
        TI_ComplexVector = 9,
        TI_DataObject = 10,
        TI_DiffEqGdb = 11,
        TI_DiffEqRange = 12,
        TI_Equation = 13,
        TI_Expression = 14,
        TI_ExpressionList = 15,
        TI_ExpressionMatrix = 16,
        TI_FlashApp = 17,
        TI_Function = 18,
        TI_Gdb = 19,
        TI_GeometryFigure = 20,
        TI_GeometryMacro = 21,
        TI_Group = 22,
        TI_NativeFunction = 23,
        TI_ParametricGdb = 24,
        TI_ParametricRange = 25,
        TI_Picture = 26,
        TI_Program = 27,
        TI_PolarGdb = 28,
        TI_PolarRange = 29,
        TI_RealList = 30,
        TI_RealMatrix = 31,
        TI_RealNum = 32,
        TI_RealVector = 33,
        TI_String = 34,
        TI_TableSetup = 35,
        TI_TextObject = 36,
        TI_UserZoomWin = 37,
        TI_WindowRange = 38,
        TI_FlashCertificate = 39,
        TI_Datatype = 40,
        TI_ScreenShot = 41,
        TI_Folder = 42,
        TI_DMProgram = 43,
        TI_CBLFlashApp = 44,
        TI_Sample = 45,
        TI_List = 46,
        TI_DMSupPgm = 47,
        TI_DMSupApp = 48,
        TI_DMStrTbl = 49,
        TI_DMDatTbl = 50,
        TI_DMSetup = 51,
        TI_DMFlash = 52,
        TI_Constant = 53,
        TI_Fraction = 54,
        TI_UnitFraction = 55,
        TI_IDList = 56,
        TI_CategoricalList = 57,
        TI_ClockData = 58,
        TI_ProtProgram = 59,
        /// <summary>
        /// The values run from 0 to 60 with no gaps, and TI_Last comes right after TI_ProtProgram =
        /// 59.
        /// </summary>
        TI_Last = 60,
    }

    /// <summary>
    /// Lists the connection media that AdviseStream takes as its StreamType argument.
    /// </summary>
    public enum ti_stream_types
    {
        /// <summary>
        /// TI_NullStream = 0 is the default value of any ti_stream_types variable.
        /// </summary>
        TI_NullStream = 0,
        TI_SerialGray = 1,
        TI_SerialBlack = 2,
        TI_ClassNet = 3,
        TI_IP = 4,
        TI_USB = 5,
        /// <summary>
        /// TI_LastStream = 6 comes right after TI_USB = 5, closing a run of values from 0 to 6 with
        /// no gaps.
        /// </summary>
        TI_LastStream = 6,
    }

    /// <summary>
    /// Calculator models. The A_TIDEVICETYPE_ names are the same values as DEVICE_TYPE_UNKNOWN
    /// and DEVICE_TYPE_89.
    /// </summary>
    public enum TIDEVICETYPE
    {
        DEVICE_TYPE_UNKNOWN = 0,
        A_TIDEVICETYPE_UNKNOWN = 0,
        DEVICE_TYPE_PC = 1,
        DEVICE_TYPE_83PLUS = 2,
        DEVICE_TYPE_83PLUS_USB = 3,
        DEVICE_TYPE_89 = 4,
        A_TIDEVICETYPE_TI89 = 4,
        DEVICE_TYPE_89_USB = 5,
        DEVICE_TYPE_92PLUS = 6,
        DEVICE_TYPE_92AMS = 7,
    }

    public enum TIDEVICECLASS
    {
        DEVICE_CLASS_UNKNOWN = 0,
    }

    /// <summary>
    /// Where a variable is kept on the calculator: RAM or the archive (flash) memory.
    /// </summary>
    public enum TIMEMORYTYPE
    {
        MEMORY_TYPE_RAM = 0,
        MEMORY_TYPE_ARCHIVE = 1,
    }
}
