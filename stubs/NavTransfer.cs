/*
 * Stand-in for the classroom network transfer (NAVTRANSFERLib), a server that sends files to the
 * calculators of a class and can't be had here. The classroom is a folder named by the environment
 * variable LORMERIO_CLASSROOM; without it the transfer is not installed and NavTransClass can't be
 * created. StartTransaction reads the transaction's Send/File entries and copies each local file
 * into the classroom folder's subfolder for its DeviceStorageType (Ram or Archive), under its
 * DeviceFileName and the local file's extension.
 */
using System;
using System.IO;
using System.Xml;

namespace NAVTRANSFERLib
{
	public interface NavTrans
	{
		void StartTransaction(string sTransaction, ref string psResult);
	}

	public class NavTransClass : NavTrans
	{
		public const string FolderSetting = "LORMERIO_CLASSROOM";
		readonly string strClassroom;

		public NavTransClass()
		{
			strClassroom = Environment.GetEnvironmentVariable(FolderSetting);
			if (string.IsNullOrEmpty(strClassroom) || !Directory.Exists(strClassroom))
				throw new FileNotFoundException("The classroom network transfer is not installed");
		}

		public void StartTransaction(string sTransaction, ref string psResult)
		{
			XmlDocument transaction = new XmlDocument();
			transaction.LoadXml(sTransaction);
			int intSent = 0;
			foreach (XmlElement file in transaction.SelectNodes("/Transaction/Send/File"))
			{
				string strLocal = file.GetAttribute("LocalFileName");
				string strFolder = Path.Combine(strClassroom, file.GetAttribute("DeviceStorageType"));
				Directory.CreateDirectory(strFolder);
				File.Copy(strLocal, Path.Combine(strFolder, file.GetAttribute("DeviceFileName") + Path.GetExtension(strLocal)), true);
				intSent++;
			}
			psResult = "<Result Sent=\"" + intSent + "\"/>";
		}
	}
}
