using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public class DocumentVersionChangeModel
    {
        public string Name { get; set; }

        public List<ReferencedDocumentModel> ReferencedChangingDocuments { get; set; }
    }
}
