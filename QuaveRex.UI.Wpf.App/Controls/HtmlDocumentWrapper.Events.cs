using System;
using System.Runtime.InteropServices;
using mshtml;

namespace QuaveRex.UI.Wpf.App.Controls
{
    internal partial class HtmlDocumentWrapper
    {
        private void AttachEvents()
        {
            ChangeEventHandlers(true);
            _internetExplorerPrintEventsWrapper.PrintTemplateTeardown += RestorePrintPageSetupDefaults;
        }

        private void DetachEvents()
        {
            _internetExplorerPrintEventsWrapper.PrintTemplateTeardown -= RestorePrintPageSetupDefaults;
            ChangeEventHandlers(false);
        }

        private void ChangeEventHandlers(bool attach)
        {
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.onclick), _htmlDocument,
                new HTMLDocumentEvents2_onclickEventHandler(HandleDocumentClick), attach);
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.oncontextmenu), _htmlDocument,
                new HTMLDocumentEvents2_oncontextmenuEventHandler(IgnoreEvent), attach);
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.onkeypress), _htmlDocument,
                new HTMLDocumentEvents2_onkeypressEventHandler(IgnoreEvent), attach);
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.onkeydown), _htmlDocument,
                new HTMLDocumentEvents2_onkeydownEventHandler(RestrictKeys), attach);
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.onmousewheel), _htmlDocument,
                new HTMLDocumentEvents2_onmousewheelEventHandler(ScrollDocumentByWheel), attach);
            ChangeEventHandler(typeof(HTMLDocumentEvents2_Event), nameof(HTMLDocumentEvents2_Event.onreadystatechange), _htmlDocument,
                new HTMLDocumentEvents2_onreadystatechangeEventHandler(RaiseSizeChangedWhenComplete), attach);
            ChangeEventHandler(typeof(HTMLWindowEvents2_Event), nameof(HTMLWindowEvents2_Event.onresize), _windowEvents,
                new HTMLWindowEvents2_onresizeEventHandler(RaiseSizeChanged), attach);
        }

        // Events of the mshtml interop types are wired through ComAwareEventInfo (connection points), as the compiler
        // does for embedded interop types.
        private static void ChangeEventHandler(Type eventInterface, string eventName, object source, Delegate handler, bool attach)
        {
            var eventInfo = new ComAwareEventInfo(eventInterface, eventName);

            if (attach)
            {
                eventInfo.AddEventHandler(source, handler);
            }
            else
            {
                eventInfo.RemoveEventHandler(source, handler);
            }
        }

        private void RaiseSizeChangedWhenComplete(IHTMLEventObj e)
        {
            if (_htmlDocument.readyState == CompleteReadyState)
            {
                RaiseSizeChanged(e);
            }
        }
    }
}
