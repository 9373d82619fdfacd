/*
 * Names page setup settings, each with its key text in a Description attribute. None is the zero
 * default and has no key.
 */
using System.ComponentModel;

namespace QuaveRex.UI.Wpf.App.Utils.Enums
{
    public enum PageSetupProperty
    {
        None,

        [Description("footer")]
        Footer,

        [Description("header")]
        Header,

        [Description("margin_bottom")]
        MarginBottom,

        [Description("margin_left")]
        MarginLeft,

        [Description("margin_right")]
        MarginRight,

        [Description("margin_top")]
        MarginTop,
    }
}
