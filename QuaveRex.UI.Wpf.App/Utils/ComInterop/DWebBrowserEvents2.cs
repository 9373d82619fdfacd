/*
 * Declares two print-template events of the browser event interface as an IDispatch sink. Each
 * event receives the browser as an IDispatch object, and TypeLibType marks the interface hidden.
 */
using System.Runtime.InteropServices;

namespace QuaveRex.UI.Wpf.App.Utils.ComInterop
{
    /// <summary>
    /// WebBrowser Events.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid(ComInterfaceId.WebBrowserEvents2),
    TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface DWebBrowserEvents2
    {
        [DispId(225)]
        void PrintTemplateInstantiation([In, MarshalAs(UnmanagedType.IDispatch)] object browser);
        [DispId(226)]
        void PrintTemplateTeardown([In, MarshalAs(UnmanagedType.IDispatch)] object browser);
    }
}
