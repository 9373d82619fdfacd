using System;
using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public class DocumentVersionModel
    {
        public DateTime Date { get; set; }

        public ReferencedDocumentModel ReferencedDocumentVersion { get; set; }

        public List<DocumentVersionChangeModel> Changes { get; set; }

        public DocumentVersionValidity Validity { get; set; }

        public bool IsEntryIntoForce { get; set; }

        public bool IsActualLawState { get; set; }
    }
}
