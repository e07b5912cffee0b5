//------------------------------------------------------------------------------
// Interop declarations of the wizard framework (SubWiz) that the data form wizard's control
// implements: only the interfaces and enums DataFormWizard6 names.
//------------------------------------------------------------------------------

namespace SubWiz {
    using System.Runtime.InteropServices;
    using stdole;
    
    
    /// <summary>
    /// Interface IHostWizNotify
    /// </summary>
    public interface IHostWizNotify {
    }
    
    /// <summary>
    /// Interface ISubWiz
    /// </summary>
    public interface ISubWiz {
    }
    
    /// <summary>
    /// Interface IWizIntro
    /// </summary>
    public interface IWizIntro {
        
        string Caption {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// Interface IWizSummary
    /// </summary>
    public interface IWizSummary {
        
        [ComAliasName("stdole.IPictureDisp")]
        IPictureDisp Picture {
            [return: MarshalAs(UnmanagedType.Interface)]
            [return: ComAliasName("stdole.IPictureDisp")]
            get;
        }
        
        string Text {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        string Caption {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        string Heading {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// Interface IWizProfile
    /// </summary>
    public interface IWizProfile {
    }
    
    /// <summary>
    /// Steps a sub-wizard is asked to show.
    /// </summary>
    public enum ShowStepConstants {
    }
    
    /// <summary>
    /// What a navigation request did.
    /// </summary>
    public enum NavigationResultConstants {
    }
    
    /// <summary>
    /// Screens help is asked for.
    /// </summary>
    public enum DoHelpConstants {
    }
    
    /// <summary>
    /// Kinds of summary report.
    /// </summary>
    public enum ReportTypeConstants {
    }
}
