using System;
using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class DocumentDto
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public bool HasContent { get; set; }

        public string Title { get; set; }

        public string JurisprudenceSimpleTitle { get; set; }

        public string Signature { get; set; }

        public List<string> JurisprudenceSignature { get; set; }

        public string DocumentMainType { get; set; }

        public string DocumentType { get; set; }

        public NameDto DocumentSubtype { get; set; }

        public string GlossType { get; set; }

        public List<AuthorDto> Authors { get; set; }

        public string Court { get; set; }

        public List<string> EditionPlaces { get; set; }

        public string Celex { get; set; }

        public string NonEvaluationDetail { get; set; }

        public DateTime? AnnouncedDate { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public List<EffectiveDateAnnotatedDto> EffectiveDateAnnotated { get; set; }

        public DateTime? ActEffectiveDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public DateTime? ActExpirationDate { get; set; }

        public DateTime? EnactmentDate { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? NewsEntryDate { get; set; }

        public DateTime? NoveltyDate { get; set; }

        public NameDto ActValidity { get; set; }

        public string ObjectValidity { get; set; }

        public NameDto PublicationValidity { get; set; }

        public NameDto QaValidity { get; set; }

        public NameDto TemplateValidity { get; set; }

        public string CoverThumbnail { get; set; }

        public string SipUrl { get; set; }

        public string MetadataChangeDate { get; set; }

        public string ContentChangeDate { get; set; }

        public List<AuthorWithRolesDto> GlobalCommentaryAuthors { get; set; }

        public List<AuthorWithRolesDto> PublicationAuthors { get; set; }

        public string Content { get; set; }

        public string AbstractText { get; set; }
    }
}
