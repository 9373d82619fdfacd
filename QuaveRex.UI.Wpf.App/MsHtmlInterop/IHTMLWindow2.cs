using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("332C4427-26CB-11D0-B483-00C04FD90119"), InterfaceType((short)2)]
    public interface IHTMLWindow2 : IHTMLFramesCollection2
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1167)]
        void scrollBy([In] int x, [In] int y);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1168)]
        void scrollTo([In] int x, [In] int y);
    }
}
