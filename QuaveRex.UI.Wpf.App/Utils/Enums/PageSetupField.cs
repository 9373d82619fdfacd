/*
 * Lists header and footer fields; each member's Description attribute holds the code text for that
 * field, and the enum does no conversion itself.
 */
using System.ComponentModel;

namespace QuaveRex.UI.Wpf.App.Utils.Enums
{
    public enum PageSetupField
    {
        [Description("&p")]
        PageNumber,

        [Description("&P")]
        PagesCount,

        [Description("&d")]
        ShortDate,

        [Description("&D")]
        LongDate,

        [Description("&t")]
        TimeInUserFormat,

        [Description("&T")]
        TimeInMilitaryFormat,

        [Description("&u")]
        Url,

        [Description("&w")]
        WindowTitle,

    }
}
