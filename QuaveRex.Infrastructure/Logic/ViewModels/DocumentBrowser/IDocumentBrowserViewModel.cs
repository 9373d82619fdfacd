using System.Windows.Input;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Groups the child view models for one opened document. They are exposed read-only, so only
    /// the implementation replaces them.
    /// </summary>
    public interface IDocumentBrowserViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets a value indicating whether ViewModel is in busy state (i.e. on loading document action
        /// it contains no document yet).
        /// During busy state Html property is null itself.
        /// </summary>
        bool IsBusy { get; }
        
        string Html { get; }
        
        string TooltipHtml { get; }

        bool IsHtmlModified { get; }

        /// <summary>
        /// FontSize is a byte, so any value set must lie between 0 and 255. ExportSettings,
        /// ViewSettings and IStyleTransformer use the same width.
        /// </summary>
        byte FontSize { get; set; }
        
        long Nro { get; }

        long Version { get; }

        bool IsVersioned { get; }

        ITableOfContentsViewModel TableOfContents { get; }
        
        ITextSearcherViewModel TextSearcher { get; }
        
        IGoToEditorialUnitViewModel GoToEditorialUnit { get; }

        IDocumentHeaderViewModel DocumentHeader { get; }

        IExportSettingsViewModel ExportSettings { get; }

        IViewSettingsViewModel ViewSettings { get; }

        ICommand OpenDocumentCommand { get; }

        ICommand SetTooltipCommand { get; }
        
        ICommand PrintDocumentCommand { get; }
        
        ICommand ShowDocumentVersionsCommand { get; }
    }
}
