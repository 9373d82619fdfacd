/*
 * Text contrast levels; each Description attribute holds the hex colour string used for that
 * level.
 */
using System.ComponentModel;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums
{
    public enum Contrast
    {
        [Description("#333")]
        Normal,
        
        [Description("#000")]
        High
    }
}
