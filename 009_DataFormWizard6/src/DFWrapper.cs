#pragma warning disable 1591

namespace DataFormWizard6
{
    /// <summary>
    /// Sink helper is a sink implementation, which implements
    /// the events defined in the source interface (__ctlWizard).
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    internal sealed class __ctlWizard_SinkHelper : DataFormWizard6.__ctlWizard
    {
        /// <summary>
        /// Stored cookie, which identifies given sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal __ctlWizard_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Real event provider implementation.
    /// </summary>
    internal sealed partial class __ctlWizard_EventProvider : DataFormWizard6.__ctlWizard_Event, System.IDisposable
    {
        /// <summary>
        /// Connection point container of the event source.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Connection point for the IID iid_ctlWizard.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Collection of sink helpers.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Init method goes through connection point container and obtains 
        /// connection points related to the constant IIDs.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint pCP;
            // System.Guid(byte[]) needs exactly 16 bytes and reads the first three fields
            // little-endian, so this byte order differs from the Guid's printed string form.
            System.Guid tmp_guid = new System.Guid(new byte[] {
                0xea, 0xa1, 0x2a, 0xee, 0xc1, 0xe6, 0xd1, 0x11, 0xbe, 0x7d, 
                0xc6, 0x38, 0x15, 0x00, 0x00, 0x00});
            // Get only IIDs that are implemented by connectable objects.
            m_ConnectionPointContainer.FindConnectionPoint(
                ref tmp_guid, out pCP);
            // Reached only when FindConnectionPoint returns; if the container has no point for
            // this IID, the failure surfaces as a COMException and the sink list is never created.
            m_ConnectionPoint = pCP;
            // Create an empty collection of sink helpers.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="objectWithEvnt">
        /// Object implementing connectable object.
        /// </param>
        public __ctlWizard_EventProvider(
            System.Object objectWithEvnt)
        {
            // objectWithEvnt is expected to be coclass which 
            // implements all possible interfaces including default one.
            m_ConnectionPointContainer = (
                (System.Runtime.InteropServices.UCOMIConnectionPointContainer)(objectWithEvnt));
        }

        /// <summary>
        /// Dispose runs the finalization and suppresses it afterwards.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            // Suppressing only after Finalize returns means that if Finalize throws, the object
            // stays queued for finalization, and on success the GC does not run it a second time.
            System.GC.SuppressFinalize(this);
        }
    }
}
