/*
 * Declares part of the MSHTML document interface for COM interop: body and root element, ready
 * state, parent window, lookup by id or tag name, element creation, execCommand and focus. Each
 * member carries the dispatch id it is called through. TypeIdentifier makes the interface
 * type-equivalent to the interop interface with the same GUID, so only the members listed need
 * declaring.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B"),
     InterfaceType((short)2)]
    public interface DispHTMLDocument
    {
        [DispId(1004)]
        IHTMLElement body
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(1018)]
        string readyState
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1018)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// showUI defaults to false and value is an optional VARIANT, so the method can be called
        /// with just the command name.
        /// </summary>
        [DispId(1065), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool execCommand([In, MarshalAs(UnmanagedType.BStr)] string cmdID, [In, Optional, DefaultParameterValue(false)] bool showUI, [In, Optional, MarshalAs(UnmanagedType.Struct)] object value);
        [DispId(1067), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement createElement([In, MarshalAs(UnmanagedType.BStr)] string eTag);
        [DispId(1034)]
        IHTMLWindow2 parentWindow
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1034)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(1075)]
        IHTMLElement documentElement
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1075)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1088)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement getElementById([In, MarshalAs(UnmanagedType.BStr)] string v);
        /// <summary>
        /// The returned collection can be walked with foreach, since IHTMLElementCollection extends
        /// IEnumerable.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1087)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElementCollection getElementsByTagName([In, MarshalAs(UnmanagedType.BStr)] string v);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1089)]
        void focus();
    }
}
