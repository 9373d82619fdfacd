/*
 * Holds the document identifiers saved by the browser's PersistState and restored through
 * SetParams.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    internal class DocumentBrowserViewModelState : ViewModelStateBase
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public string FragmentId { get; set; }
    }
}
