/*
 * P/Invoke declarations for three user32 functions: setting focus on a window, finding a related
 * window, and reading a window's class name. SetLastError lets Marshal.GetLastWin32Error report
 * the cause after a failed call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace QuaveRex.UI.Wpf.App.Utils.NativeMethods
{
    internal static class User32
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern System.IntPtr SetFocus(System.IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern System.IntPtr GetWindow(System.IntPtr hWnd, GetWindowRelationship relationship);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(System.IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Values for GetWindow's relationship argument; GW_MAX shares the value 6 with
        /// GW_ENABLEDPOPUP.
        /// </summary>
        public enum GetWindowRelationship
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6,
            GW_MAX = 6
        }
    }
}
