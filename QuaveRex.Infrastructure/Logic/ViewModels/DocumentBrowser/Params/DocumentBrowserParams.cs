namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class DocumentBrowserParams
    {
        public long Nro { get; }

        public long Version { get; }

        public string EditorialUnit { get; }

        public bool IsTableOfContentsHit { get; }

        public DocumentBrowserParams(long nro, long version, string editorialUnit, bool isTableOfContentsHit)
        {
            Nro = nro;
            Version = version;
            EditorialUnit = editorialUnit;
            IsTableOfContentsHit = isTableOfContentsHit;
        }
    }
}
