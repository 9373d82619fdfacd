using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class GoToEditorialUnitParams
    {
        public bool IsVisible { get; }

        public IDocumentTransformer DocumentTransformer { get; }

        public GoToEditorialUnitParams(bool isVisible, IDocumentTransformer documentTransformer)
        {
            IsVisible = isVisible;
            DocumentTransformer = documentTransformer;
        }
    }
}
