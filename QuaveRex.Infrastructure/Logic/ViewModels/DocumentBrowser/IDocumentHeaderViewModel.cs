/*
 * View model contract for a document header. It exposes the title, signature, status text and
 * colour, version details, a novelty flag and the underlying Document entity.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface IDocumentHeaderViewModel : IViewModelBase
    {
        string Title { get; }

        string Signature { get; }

        string Status { get; }
        
        string StatusColor { get; }
        
        string VersionDetails { get; }

        bool IsNovelty { get; }

        Document Document { get; }
    }
}
