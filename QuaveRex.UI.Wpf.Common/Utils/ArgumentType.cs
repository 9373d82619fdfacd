/*
 * Pairs each argument kind with dash-prefixed switch text in a Description attribute.
 */
using System.ComponentModel;

namespace QuaveRex.UI.Wpf.Common.Utils
{
    public enum ArgumentType
    {
        [Description("-nro")]
        DocumentNro,

        [Description("-version")]
        DocumentVersion
    }
}
