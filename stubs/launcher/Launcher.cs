/*
 * Starts LormeRio on this machine in place of Windows: it registers the COM stand-ins
 * (ComServers.Register) and the program's installation keys that an installer would have written,
 * then runs LormeRio.exe from the same folder in this AppDomain, with the same arguments.
 */
using System;
using System.IO;
using System.Reflection;
using LormeRio.Stubs;
using Microsoft.Win32;

namespace LormeRio.Launcher
{
	public static class Launcher
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string strProgram = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LormeRio.exe");
			ComServers.Register();
			Registry.LocalMachine.CreateSubKey(@"Software\CalteZa\TI NoteFolio Creator")
				.SetValue("CurrentVersion", AssemblyName.GetAssemblyName(strProgram).Version.ToString());
			return AppDomain.CurrentDomain.ExecuteAssembly(strProgram, args);
		}
	}
}
