/*
 * Declares the parts of an MSHTML event object that handlers read: source element, Ctrl state, key
 * code and client coordinates. cancelBubble and keyCode can also be written. Every event delegate
 * here receives this interface as its only argument.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType((short)2)]
    public interface IHTMLEventObj
    {
        [DispId(1001)]
        IHTMLElement srcElement
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(1003)]
        bool ctrlKey
        {
            [DispId(1003), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// Writable, so a handler can set it to true to stop the event from bubbling on to parent
        /// elements.
        /// </summary>
        [DispId(1008)]
        bool cancelBubble
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1008)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1008)]
            [param: In]
            set;
        }
        [DispId(1011)]
        int keyCode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1011)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1011)]
            [param: In]
            set;
        }
        /// <summary>
        /// clientX and clientY are read-only integer coordinates of the event.
        /// </summary>
        [DispId(1020)]
        int clientX
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1020)]
            get;
        }
        [DispId(1021)]
        int clientY
        {
            [DispId(1021), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

    }
}
