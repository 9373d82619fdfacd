/*
 * Holds string constants naming fields used with TelreRex data, split into three groups by
 * spacing. Each value is the constant's name with its first letter lowercased; for example, SipUrl
 * gives "sipUrl" and ThesisDocumentNro gives "thesisDocumentNro". Keep that pattern when adding
 * names. Because the fields are const, the compiler copies each value into every place that uses
 * it, so a changed value only reaches code that is recompiled.
 */
namespace QuaveRex.Services.TelreRex
{
    internal static class TelreRexField
    {
        /// <summary>
        /// This first group holds 35 names, among them titles, signatures, authors, content flags
        /// and several date and validity fields.
        /// </summary>
        public const string Date = "date";
        public const string Nro = "nro";
        public const string Version = "version";
        public const string DocumentMainType = "documentMainType";
        public const string DocumentType = "documentType";
        public const string DocumentSubtype = "documentSubtype";
        public const string GlossType = "glossType";
        public const string Title = "title";
        public const string JurisprudenceSimpleTitle = "jurisprudenceSimpleTitle";
        public const string EditionPlaces = "editionPlaces";
        public const string Signature = "signature";
        public const string JurisprudenceSignature = "jurisprudenceSignature";
        public const string SipUrl = "sipUrl";
        public const string Authors = "authors";
        public const string ThesisDocumentNro = "thesisDocumentNro";
        public const string Content = "content";
        public const string HasContent = "hasContent";
        public const string NonEvaluationDetail = "nonEvaluationDetail";
        public const string ActValidity = "actValidity";
        public const string Court = "court";
        public const string ActEffectiveDate = "actEffectiveDate";
        public const string AnnouncedDate = "announcedDate";
        public const string EffectiveDate = "effectiveDate";
        public const string EffectiveDateAnnotated = "effectiveDateAnnotated";
        public const string EnactmentDate = "enactmentDate";
        public const string ExpirationDate = "expirationDate";
        public const string ActExpirationDate = "actExpirationDate";
        public const string Celex = "celex";
        public const string NewsEntryDate = "newsEntryDate";
        public const string NoveltyDate = "noveltyDate";
        public const string ObjectValidity = "objectValidity";
        public const string QaValidity = "qaValidity";
        public const string PublicationValidity = "publicationValidity";
        public const string TemplateValidity = "templateValidity";
        public const string IssueDate = "issueDate";

        /// <summary>
        /// A generic name-and-value pair, kept apart from the field names around it.
        /// </summary>
        public const string Name = "name";
        public const string Value = "value";

        /// <summary>
        /// This last group of 14 names covers history, commentary, author, change-date and
        /// table-of-contents fields.
        /// </summary>
        public const string Nrs = "nrs";
        public const string Events = "events";
        public const string CoverThumbnail = "coverThumbnail";
        public const string UserHistory = "userHistory";
        public const string FragmentId = "fragmentId";
        public const string TitleMonograph = "titleMonograph";
        public const string ActHistory = "actHistory";
        public const string LocalCommentaryRefs = "localCommentaryRefs";
        public const string MetadataChangeDate = "metadataChangeDate";
        public const string ContentChangeDate = "contentChangeDate";
        public const string AbstractText = "abstractText";
        public const string GlobalCommentaryAuthors = "globalCommentaryAuthors";
        public const string PublicationAuthors = "publicationAuthors";
        public const string DocumentToc = "documentToc";
    }
}
