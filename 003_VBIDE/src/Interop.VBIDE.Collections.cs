/*
 * Wraps a COM properties collection for .NET; each extern member has no body, so the interop
 * runtime forwards the call to the COM object. Item fetches one entry by a VARIANT key.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VBIDE
{
    #region TypeLibs

    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), GuidAttribute("0002E18A-0000-0000-C000-000000000046"), DefaultMember("Item"), ComImport]
    public class PropertiesClass : _Properties, VBIDE.Properties, IEnumerable
    {
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Property Item([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// DispId -4 is the standard enumerator slot; the custom marshaler turns the returned COM
        /// enumerator into an IEnumerator so foreach works.
        /// </summary>
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    #endregion TypeLibs
}
