/*
 * Holds interface GUIDs as string constants so they can be used in Guid attributes, as
 * DWebBrowserEvents2 and IServiceProvider do.
 */
namespace QuaveRex.UI.Wpf.App.Utils.ComInterop
{
    public static class ComInterfaceId
    {
        public const string ServiceProvider = "6d5140c1-7436-11ce-8034-00aa006009fa";
        public const string SWebBrowserApp = "0002DF05-0000-0000-C000-000000000046";
        public const string ConnectionPointContainer = "B196B284-BAB4-101A-B69C-00AA00341D07";
        public const string WebBrowserEvents2 = "34A715A0-6587-11D0-924A-0020AFC7AC4D";
    }
}
