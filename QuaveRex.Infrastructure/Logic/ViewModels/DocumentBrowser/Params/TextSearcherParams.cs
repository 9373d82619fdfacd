using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class TextSearcherParams
    {
        public IDocumentTransformer DocumentTransformer { get; }

        public DocumentMainType DocumentMainType { get; }

        public TextSearcherParams(IDocumentTransformer documentTransformer, DocumentMainType documentMainType)
        {
            DocumentTransformer = documentTransformer;
            DocumentMainType = documentMainType;
        }
    }
}
