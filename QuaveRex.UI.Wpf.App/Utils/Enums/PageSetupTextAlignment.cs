/*
 * Left, centre or right alignment for page setup text, with Left as the zero default.
 */
namespace QuaveRex.UI.Wpf.App.Utils.Enums
{
    public enum PageSetupTextAlignment
    {
        Left,
        Center,
        Right
    }
}
