#pragma warning disable 465

namespace DataFormWizard6
{
    internal sealed partial class __ctlWizard_EventProvider
    {
        /// <summary>
        /// Finalization: every sink helper's cookie is unadvised from the connection point, which
        /// is then released. Before Init there is no connection point and nothing to undo.
        /// </summary>
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (__ctlWizard_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_aEventSinkHelpers.Clear();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
