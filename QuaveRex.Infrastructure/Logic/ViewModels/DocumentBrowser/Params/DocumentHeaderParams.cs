using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class DocumentHeaderParams
    {
        public Document Document { get; }

        public DocumentHeaderParams(Document document)
        {
            Document = document;
        }
    }
}
