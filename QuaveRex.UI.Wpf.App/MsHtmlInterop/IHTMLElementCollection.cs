/*
 * Declares an MSHTML element collection for COM interop that foreach can walk and that can be
 * indexed through item.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [DefaultMember("item"), ComImport, Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier, InterfaceType((short)2)]
    public interface IHTMLElementCollection : IEnumerable
    {
        /// <summary>
        /// The custom marshaler named here turns the COM enumerator into the .NET IEnumerator that
        /// foreach uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler,
            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Both arguments are optional VARIANTs, and the item comes back as a plain IDispatch
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object item([In, Optional, MarshalAs(UnmanagedType.Struct)] object name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object index);
    }
}
