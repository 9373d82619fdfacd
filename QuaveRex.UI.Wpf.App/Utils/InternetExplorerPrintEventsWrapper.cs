using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using QuaveRex.UI.Wpf.App.Utils.ComInterop;
using mshtml;
using IServiceProvider = QuaveRex.UI.Wpf.App.Utils.ComInterop.IServiceProvider;

namespace QuaveRex.UI.Wpf.App.Utils
{
    /// <summary>
    /// Listens to the print events (DWebBrowserEvents2) of the web browser that hosts the document.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class InternetExplorerPrintEventsWrapper : DWebBrowserEvents2, IDisposable
    {
        private readonly IConnectionPoint _connectionPoint;
        private readonly int _cookie;

        public event Action PrintTemplateTeardown;

        public InternetExplorerPrintEventsWrapper(HTMLDocument document)
        {
            var webBrowserAppGuid = new Guid(ComInterfaceId.SWebBrowserApp);
            var connectionPointContainerGuid = new Guid(ComInterfaceId.ConnectionPointContainer);
            var webBrowserEventsGuid = new Guid(ComInterfaceId.WebBrowserEvents2);

            var connectionPointContainer = (IConnectionPointContainer)((IServiceProvider)document)
                .QueryService(ref webBrowserAppGuid, ref connectionPointContainerGuid);

            try
            {
                connectionPointContainer.FindConnectionPoint(ref webBrowserEventsGuid, out _connectionPoint);
                _connectionPoint.Advise(this, out _cookie);
            }
            finally
            {
                Marshal.ReleaseComObject(connectionPointContainer);
            }
        }

        public void Dispose()
        {
            _connectionPoint.Unadvise(_cookie);
            Marshal.ReleaseComObject(_connectionPoint);
        }

        void DWebBrowserEvents2.PrintTemplateInstantiation(object browser)
        {
        }

        void DWebBrowserEvents2.PrintTemplateTeardown(object browser)
        {
            PrintTemplateTeardown?.Invoke();
        }
    }
}
