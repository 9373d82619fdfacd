/*
 * Declares the COM service provider interface. QueryService takes the service GUID and the
 * interface GUID by reference and returns an IUnknown object. Inside this namespace, the name
 * takes precedence over System.IServiceProvider.
 */
using System;
using System.Runtime.InteropServices;

namespace QuaveRex.UI.Wpf.App.Utils.ComInterop
{
    [ComImport(), Guid(ComInterfaceId.ServiceProvider), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceProvider
    {
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object QueryService(ref Guid guidService, ref Guid riid);
    }
}
