/*
 * Delegate type for the document's keydown event; it takes the MSHTML event object and, unlike the
 * keypress handler, returns nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_onkeydownEventHandler")]
    public delegate void HTMLDocumentEvents2_onkeydownEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
