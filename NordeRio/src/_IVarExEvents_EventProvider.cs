/*
 * The teardown half of _IVarExEvents_EventProvider. Dispose calls Finalize, which unadvises every
 * sink helper the provider still holds from the component's connection point and then releases
 * that connection point, so no sink keeps the component alive after the provider is done.
 */
using System.Runtime.InteropServices;

namespace NordeRio
{
	internal sealed partial class _IVarExEvents_EventProvider
	{
		/// <summary>
		/// Does nothing when Init never ran, because then there is no connection point and no
		/// sink list.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IVarExEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				m_aEventSinkHelpers.Clear();
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
			}
		}
	}
}
