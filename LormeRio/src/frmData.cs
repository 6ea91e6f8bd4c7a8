/*
 * Keeps three integer counters, one each for RTF, TEXT and APPVAR, all starting at zero and read
 * or written only through their matching properties.
 */
namespace LormeRio
{
	/// <summary>
	/// This is the interface for other code in formmain
	/// </summary>
	public class frmData
	{
		private int _frmRTFCount;
		private int _frmTEXTCount;
		private int _frmAPPVARCount;
		#region Constructor

		public frmData()
		{
			_frmRTFCount=0;
			_frmTEXTCount=0;
			_frmAPPVARCount=0;
		}
		#endregion

		#region Properties

		public int frmRTFCount
		{
			get { return _frmRTFCount; }
			set { _frmRTFCount = value; }
		}
		public int frmTEXTCount
		{
			get { return _frmTEXTCount; }
			set { _frmTEXTCount = value; }
		}
		public int frmAPPVARCount
		{
			get { return _frmAPPVARCount; }
			set { _frmAPPVARCount = value; }
		}
		#endregion

	}//end of frmData
}//end of namespace
