/*
 * Creating a HandleError raises the given error at once. INSERT_MISMATCH shows a message box,
 * while UNKNOWN and any other code show nothing.
 */
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for HandleError.
	/// </summary>
	public class HandleError
	{
		public HandleError(NoteFolioInternalError InternalErrorCode)
		{
			RaiseError(InternalErrorCode);
		}
		private HandleError(){
			// I hope we don't get here
			RaiseError(NoteFolioInternalError.UNKNOWN);
		}

		public void RaiseError(NoteFolioInternalError InternalErrorCode)
		{
			switch(InternalErrorCode)
			{
				case NoteFolioInternalError.UNKNOWN:
					break;
				case NoteFolioInternalError.INSERT_MISMATCH:
					MessageBox.Show("Can not Insert a folio in a note");
					break;
			}
		}
	}
}
