/*
 * Declares the window event sink interface for COM interop with a single member, onresize, which
 * is called with the event object through its dispatch id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("3050F625-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType((short)2)]
    public interface HTMLWindowEvents2
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1016)]
        void onresize([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
    }
}
