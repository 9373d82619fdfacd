using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class ExportSettingsParams
    {
        public IDocumentTransformer DocumentTransformer { get; }

        public IStyleTransformer StyleTransformer { get; }

        public DocumentType DocumentType { get; }

        public ExportSettingsParams(IDocumentTransformer documentTransformer, IStyleTransformer styleTransformer, DocumentType documentType)
        {
            DocumentTransformer = documentTransformer;
            StyleTransformer = styleTransformer;
            DocumentType = documentType;
        }
    }
}
