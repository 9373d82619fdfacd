/*
 * Declares a few members of the MSHTML element interface for COM interop: className and id as
 * read-write strings marshalled as BSTRs, and scrollIntoView.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType((short)2)]
    public interface IHTMLElement
    {
        /// <summary>
        /// The getter and setter share one dispatch id, acting as the get and put of the same
        /// dispatch member.
        /// </summary>
        [DispId(-2147417111)]
        string className
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417111)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417111)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(-2147417110)]
        string id
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417110)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417110)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// varargStart is optional and is marshalled as a VARIANT, so it accepts any boxed value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417093)]
        void scrollIntoView([In, Optional, MarshalAs(UnmanagedType.Struct)] object varargStart);
    }
}
