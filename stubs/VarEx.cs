/*
 * Stand-in server for NordeRio.TIVarExClass, the calculator-variable component: "new
 * TIVarExClass()" reaches this object through COM once ComServers.Register has run. It checks
 * variable names by each device's rules and loads variable files (AppVarFile.cs).
 */
using System;
using System.Runtime.InteropServices;
using NordeRio;

namespace LormeRio.Stubs
{
	[ClassInterface(ClassInterfaceType.None)]
	public class VarExServer : IVarEx, IVarEx2
	{
		/// <summary>
		/// Loads the variable of a file; a file that isn't a variable file fails.
		/// </summary>
		public void LoadFromFile(string sFileName, int bLockFile)
		{
			int intFamily;
			string strCreator, strVarName;
			AppVarFile.Read(sFileName, out intFamily, out strCreator, out strVarName);
		}

		public void ValidateVarName(ti_data_types DataType, TIDEVICETYPE DeviceType, ref string psVarName)
		{
			psVarName = AppVarFile.ValidName(AppVarFile.FamilyFromDevice(DeviceType), psVarName);
		}
	}
}
