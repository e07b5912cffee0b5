/*
 * Declares COM interop types so .NET code can call an IDE object model: member metadata, a members
 * collection, menu item collections and lines, and a project template with its events. No method
 * has a body; the runtime routes each extern or interface member to the COM object, and late-bound
 * calls are matched by the DispId on each member. Collections put Item at DispId 0 and an
 * enumerator at DispId -4, so both indexing and foreach work. Event-raising classes pair
 * ConnectEvents, which takes an IDispatch sink and returns an int, with DisconnectEvents, which
 * takes an int. The events interfaces and the delegates with no arguments describe the callbacks a
 * sink receives.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VBIDE
{
    #region TypeLibs

    /// <summary>
    /// Flagged dual, so callers can bind early through the vtable or late through IDispatch. Early
    /// binding maps members to slots in declaration order, so reordering, inserting or removing
    /// members here would send calls to the wrong entry. Collection sits at DispId 0, the default
    /// value slot, and DefaultMember names it to match.
    /// </summary>
    [GuidAttribute("0002E182-0000-0000-C000-000000000046"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComImport, DefaultMember("Collection")]
    public interface Member
    {
        [DispId(0)]
        Members Collection { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(1)]
        VBE VBE { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        string Name { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        vbext_MemberType Type { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)]
        vbext_Scope Scope { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(5)]
        bool Static { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// CodeLocation is read-only and returned as a plain int; only read-only members lack a
        /// setter, so assigning to it does not compile.
        /// </summary>
        [DispId(6)]
        int CodeLocation { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// String members are marshalled as BSTR in both directions, so the setter hands the COM
        /// side a BSTR copy of the .NET string.
        /// </summary>
        [DispId(7)]
        string Description { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(7), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(8)]
        int HelpContextID { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(9)]
        bool Hidden { [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(10)]
        bool Browsable { [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(11)]
        bool UIDefault { [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(12)]
        int StandardMethod { [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(13)]
        bool Bindable { [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(13), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(14)]
        bool DefaultBind { [DispId(14), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(14), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(15)]
        bool DisplayBind { [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(15), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(16)]
        bool RequestEdit { [DispId(16), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(16), MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(17)]
        string Category { [DispId(17), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(17), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(18)]
        string PropertyPage { [DispId(18), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(18), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// This is a coclass wrapper with no class interface of its own; its members come through the
    /// interfaces it lists. Item takes its key as a VARIANT, so either a number or a string can be
    /// passed as object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), GuidAttribute("0002E181-0000-0000-C000-000000000046"), TypeLibType(TypeLibTypeFlags.FCanCreate), DefaultMember("Item"), ComImport]
    public class MembersClass : _Members, VBIDE.Members, System.Collections.IEnumerable
    {
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Member Item([In, MarshalAs(UnmanagedType.Struct)] object var);
        /// <summary>
        /// Enumeration is exposed at the reserved DispId -4, and the custom marshaler adapts the
        /// COM enumerator to System.Collections.IEnumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Hidden but dual, so the vtable order of these members must stay as declared. Unlike
    /// MembersClass, Item takes only a BSTR string key and returns a bare IDispatch object, which
    /// the caller must cast or late-bind.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), GuidAttribute("EF404E12-EDA6-101A-8DAF-00DD010F7EBB"), DefaultMember("Item"), ComImport]
    public interface MenuItems : System.Collections.IEnumerable
    {
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In, MarshalAs(UnmanagedType.BStr)] string Index);
        [DispId(1)]
        Application Application { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        object Parent { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// The new modifier hides IEnumerable.GetEnumerator so calls go through the marshalled COM
        /// enumerator at DispId -4. The restricted flag keeps it out of late-bound scripting views.
        /// </summary>
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        [DispId(10)]
        int Count { [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Add returns a MenuLine and AddMenu a SubMenu, both built from a single caption string;
        /// the two calls differ only in the kind of item created.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuLine Add([In, MarshalAs(UnmanagedType.BStr)] string bstrCaption);
        [DispId(101), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SubMenu AddMenu([In, MarshalAs(UnmanagedType.BStr)] string bstrCaption);
        /// <summary>
        /// Remove takes the item as an IDispatch object, such as one returned by Add or AddMenu,
        /// and reports its outcome as an Int32 rather than a bool.
        /// </summary>
        [DispId(102), MethodImpl(MethodImplOptions.InternalCall)]
        Int32 Remove([In, MarshalAs(UnmanagedType.IDispatch)] object MenuItem);
    }

    /// <summary>
    /// ComSourceInterfaces names MenuLineEvents as the outgoing interface whose methods the COM
    /// side calls, and DefaultMember makes Caption the value read when the object is used without a
    /// member name.
    /// </summary>
    [ComSourceInterfaces(typeof(VBIDE.MenuLineEvents)), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FCanCreate), GuidAttribute("EF404E1B-EDA6-101A-8DAF-00DD010F7EBB"), DefaultMember("Caption"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class MenuLineClass : _MenuLine, VBIDE.MenuLine, MenuLineEvents_Event
    {
        /// <summary>
        /// The sink is passed as IDispatch, so it must implement the MenuLineEvents methods by
        /// DispId. The int result has the type of DisconnectEvents' hConnection parameter; keep it
        /// so the same link can be dropped later.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(104)]
        public virtual extern int ConnectEvents([In, MarshalAs(UnmanagedType.IDispatch)] object pdspSink);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(105)]
        public virtual extern void DisconnectEvents([In] int hConnection);
    }

    /// <summary>
    /// Handler type for AfterClick; it takes no arguments and returns nothing, matching the event
    /// method exactly. ComVisible(false) keeps the delegate itself out of COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void MenuLineEvents_AfterClickEventHandler();

    /// <summary>
    /// Dispatch-only, so the COM side invokes these methods by DispId, not by position; PreserveSig
    /// means no HRESULT translation is added to the call.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), GuidAttribute("EF404E1A-EDA6-101A-8DAF-00DD010F7EBB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface MenuLineEvents
    {
        [DispId(1), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
        void AfterClick();
    }

    /// <summary>
    /// Template wrapper whose extern methods add files, references and toolbox entries and store
    /// settings. Events are described by ProjectTemplateEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FCanCreate), ComSourceInterfaces(typeof(VBIDE.ProjectTemplateEvents)), GuidAttribute("32CDF9E0-1602-11CE-BFDC-08002B2B8CDA"), DefaultMember("ActiveForm"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class ProjectTemplateClass : _ProjectTemplate, VBIDE.ProjectTemplate, ProjectTemplateEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(101)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string AddFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        /// <summary>
        /// The Save flag travels as a plain bool beside the component to remove, and the bool
        /// result reports the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(102)]
        public virtual extern bool RemoveComponent([In, MarshalAs(UnmanagedType.Interface)] VBIDE.Component Comp, [In] bool Save);

        /// <summary>
        /// Every argument is an optional VARIANT, so languages that allow omitted arguments can
        /// pass only some, for example just Guid with major and minor versions, and the rest go as
        /// missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(103)]
        public virtual extern void AddReference([In, Optional, MarshalAs(UnmanagedType.Struct)] object Guid, [In, Optional, MarshalAs(UnmanagedType.Struct)] object VerMajor, [In, Optional, MarshalAs(UnmanagedType.Struct)] object VerMinor, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileName);

        /// <summary>
        /// Unlike AddReference, the GUID here is a required BSTR and the versions are required
        /// 16-bit shorts; only FileName may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(104)]
        public virtual extern void AddToolboxTypelib([In, MarshalAs(UnmanagedType.BStr)] string Guid, [In] short MajorVersion, [In] short MinorVersion, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(105)]
        public virtual extern void AddToolboxProgID([In, MarshalAs(UnmanagedType.BStr)] string ProgId, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(106)]
        public virtual extern void AddToolboxVBX([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        /// <summary>
        /// Both form template calls take no input and return a FormTemplate interface, differing
        /// only in DispId 107 versus 108.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(107)]
        public virtual extern FormTemplate AddFormTemplate();

        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(108)]
        public virtual extern FormTemplate AddMDIFormTemplate();

        /// <summary>
        /// Settings are keyed by a Section and Key string pair; ReadProperty reads with the same
        /// two strings, so both calls must use identical spellings to meet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(111)]
        public virtual extern void WriteProperty([In, MarshalAs(UnmanagedType.BStr)] string Section, [In, MarshalAs(UnmanagedType.BStr)] string Key, [In, MarshalAs(UnmanagedType.BStr)] string Value);

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(112)]
        public virtual extern string ReadProperty([In, MarshalAs(UnmanagedType.BStr)] string Section, [In, MarshalAs(UnmanagedType.BStr)] string Key);

        /// <summary>
        /// Same connect and disconnect pattern as MenuLineClass, at DispIds 113 and 114; the sink
        /// must answer the four ProjectTemplateEvents DispIds.
        /// </summary>
        [DispId(113), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ConnectEvents([In, MarshalAs(UnmanagedType.IDispatch)] object pdspSink);

        [DispId(114), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DisconnectEvents([In] int hConnection);
    }

    /// <summary>
    /// The four handler delegates each take no arguments, one per method of ProjectTemplateEvents
    /// in the same order, CheckIn through UncheckOut.
    /// </summary>
    [ComVisible(false)]
    public delegate void ProjectTemplateEvents_CheckInEventHandler();
    [ComVisible(false)]
    public delegate void ProjectTemplateEvents_CheckOutEventHandler();
    [ComVisible(false)]
    public delegate void ProjectTemplateEvents_FetchEventHandler();
    [ComVisible(false)]
    public delegate void ProjectTemplateEvents_UncheckOutEventHandler();

    /// <summary>
    /// Sink contract for template events, called late-bound through IDispatch, so each method is
    /// found by its DispId 1 to 4 rather than by position.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), GuidAttribute("31DE1170-1602-11CE-BFDC-08002B2B8CDA"), ComImport]
    public interface ProjectTemplateEvents
    {
        /// <summary>
        /// PreserveSig on each callback means the signature is used as written, with no
        /// HRESULT-to-exception wrapping.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        void CheckIn();
        [DispId(2), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
        void CheckOut();
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(3)]
        void Fetch();
        [PreserveSig, DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void UncheckOut();
    }

    #endregion TypeLibs
}
