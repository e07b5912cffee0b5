//------------------------------------------------------------------------------
// The coclass interfaces and event interfaces of DataFormWizard6 that the classes beside this
// file implement.
//------------------------------------------------------------------------------

namespace DataFormWizard6 {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the wizard control, created as ctlWizardClass.
    /// </summary>
    [ComImport()]
    [Guid("EE2AA1E6-E6C1-11D1-BE7D-C63815000000")]
    [CoClass(typeof(ctlWizardClass))]
    public interface ctlWizard : _ctlWizard, __ctlWizard_Event {
    }
    
    /// <summary>
    /// Event source interface of the wizard control; it has no events.
    /// </summary>
    [ComImport()]
    [Guid("EE2AA1EA-E6C1-11D1-BE7D-C63815000000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface __ctlWizard {
    }
    
    /// <summary>
    /// The .NET event surface of __ctlWizard, served by __ctlWizard_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(__ctlWizard), typeof(__ctlWizard_EventProvider))]
    public interface __ctlWizard_Event {
    }
    
    /// <summary>
    /// Coclass interface of the data form extension, created as IDFExtClass.
    /// </summary>
    [ComImport()]
    [Guid("EE2AA1EB-E6C1-11D1-BE7D-C63815000000")]
    [CoClass(typeof(IDFExtClass))]
    public interface IDFExt : _IDFExt {
    }
}
