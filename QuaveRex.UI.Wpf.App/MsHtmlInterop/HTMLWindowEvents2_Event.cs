/*
 * Exposes the window's resize notification as a .NET event, which ComEventInterface ties to the
 * HTMLWindowEvents2 sink interface.
 */
using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLWindowEvents2_Event"),
    ComEventInterface(typeof (HTMLWindowEvents2), typeof (HTMLWindowEvents2))]
    public interface HTMLWindowEvents2_Event
    {
        event HTMLWindowEvents2_onresizeEventHandler onresize;
    }
}
