/*
 * Stand-in for the Windows COM runtime's class registration, which Mono doesn't have. Before Mono
 * creates a [ComImport] class it asks System.Runtime.InteropServices.ExtensibleClassFactory for a
 * creation delegate for that type; Register puts one there for each COM class that the program
 * creates, making a new stand-in server each time and handing it out as a COM object. Register
 * must run before the program creates its first COM object: the launcher and the tests call it.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace LormeRio.Stubs
{
	public static class ComServers
	{
		public static void Register()
		{
			Add(typeof(NordeRio.TIVarExClass), () => new VarExServer());
			Add(typeof(TINOTEFOLIOCONVERTERLib.TINoteFolioConverterClass), () => new TINOTEFOLIOCONVERTERLib.NoteFolioConverterServer());
			Add(typeof(SentryASC.SpellCheckerClass), () => new SentryASC.SpellCheckerServer());
			Add(typeof(TIDETECTLib.SpyClass), () => new TIDETECTLib.SpyServer());
			Add(typeof(TITRANSFERLib.TIDataTransferClass), () => new TITRANSFERLib.DataTransferServer());
		}

		static void Add(Type comClass, Func<object> newServer)
		{
			Hashtable factories = (Hashtable)typeof(ExtensibleClassFactory).GetField("hashtable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			factories[comClass] = (ObjectCreationDelegate)(aggregator => Marshal.GetIUnknownForObject(newServer()));
		}
	}
}
