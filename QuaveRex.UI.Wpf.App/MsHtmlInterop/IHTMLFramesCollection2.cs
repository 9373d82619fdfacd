/*
 * Declares an MSHTML frames collection whose item method takes the index by reference as a VARIANT
 * and returns the frame as a VARIANT object.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, TypeIdentifier, Guid("332C4426-26CB-11D0-B483-00C04FD90119"), DefaultMember("item"), InterfaceType((short)2)]
    public interface IHTMLFramesCollection2
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object item([In, MarshalAs(UnmanagedType.Struct)] ref object pvarIndex);
    }
}
