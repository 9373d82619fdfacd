using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_Event"),
    ComEventInterface(typeof (HTMLDocumentEvents2), typeof (HTMLDocumentEvents2))]
    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onclickEventHandler onclick;
        event HTMLDocumentEvents2_onkeydownEventHandler onkeydown;
        event HTMLDocumentEvents2_onkeypressEventHandler onkeypress;
        event HTMLDocumentEvents2_onreadystatechangeEventHandler onreadystatechange;
        event HTMLDocumentEvents2_oncontextmenuEventHandler oncontextmenu;
        event HTMLDocumentEvents2_onmousewheelEventHandler onmousewheel;
    }
}
