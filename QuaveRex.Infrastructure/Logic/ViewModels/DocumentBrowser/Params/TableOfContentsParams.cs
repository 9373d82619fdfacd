using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class TableOfContentsParams
    {
        public string Html { get; }

        public Document Document { get; }

        public TableOfContentsParams(string html, Document document)
        {
            Html = html;
            Document = document;
        }
    }
}
