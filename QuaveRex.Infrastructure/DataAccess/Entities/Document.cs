using System;
using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class Document : Entity
    {
        public long Nro { get; set; }
        public long Version { get; set; }
        public string Title { get; set; }
        public string JurisprudenceSimpleTitle { get; set; }
        public string Signature { get; set; }
        public DocumentMainType DocumentMainType { get; set; }
        public DocumentType DocumentType { get; set; }
        public string DocumentSubtype { get; set; }
        public string GlossType { get; set; }
        public string Authors { get; set; }
        public string EditionPlaces { get; set; }
        public string Celex { get; set; }
        public NonEvaluationDetail? NonEvaluationDetail { get; set; }
        public DateTime? MetadataChangeDate { get; set; }
        public DateTime? ContentChangeDate { get; set; }
        public DateTime? AnnouncedDate { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public DateTime? ActEffectiveDate { get; set; }
        public string EffectiveDateAnnotated { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? ActExpirationDate { get; set; }
        public DateTime? EnactmentDate { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? NewsEntryDate { get; set; }
        public DateTime? NoveltyDate { get; set; }
        public ActValidity? ActValidity { get; set; }
        public ObjectValidity? ObjectValidity { get; set; }
        public PublicationValidity? PublicationValidity { get; set; }
        public QaValidity? QaValidity { get; set; }
        public TemplateValidity? TemplateValidity { get; set; }
        public string CoverThumbnail { get; set; }
        public string GlobalCommentaryAuthors { get; set; }
        public string PublicationAuthors { get; set; }
        public string Content { get; set; }
        public string AbstractText { get; set; }
        public long? TableOfContentsId { get; set; }
        public TableOfContents TableOfContents { get; set; }
        public long? DocumentHistoryId { get; set; }
        public DocumentHistory DocumentHistory { get; set; }
        public DateTime? ViewDate { get; set; }
        public bool IsSynchronized { get; set; }
    }
}
