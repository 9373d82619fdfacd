namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public class ReferencedDocumentModel
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public string Title { get; set; }

        public string Signature { get; set; }

        public string EditorialUnit { get; set; }

        public bool IsAvailable { get; set; }
    }
}
