/*
 * Tells whether anchor data targets the document itself or a tooltip.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public enum DocumentAnchorDataType
    {
        Document,
        Tooltip
    }
}
