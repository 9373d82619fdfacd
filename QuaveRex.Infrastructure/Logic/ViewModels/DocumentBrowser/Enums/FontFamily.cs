/*
 * Font choices for documents; Description attributes give display names for the identifiers that
 * lack spaces.
 */
using System.ComponentModel;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums
{
    public enum FontFamily
    {
        Arial,
        [Description("Open Sans")]
        OpenSans,
        [Description("Times New Roman")]
        TimesNewRoman,
        Tahoma,
        Verdana
    }
}
