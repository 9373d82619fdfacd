/*
 * Maps document records from a TelreRex response onto Document entities. The list overload creates
 * one entity per result and fills it through the internal overload, which converts type fields to
 * enums, cleans up the title, converts dates to UTC and builds author strings through
 * AuthorsAdapter. The main type and the type are resolved first because the signature choice and
 * the author helpers depend on them. The global commentary and publication author helpers return
 * null for types they do not apply to.
 */
namespace QuaveRex.Logic.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Assets;
    using Resources = QuaveRex.Assets.Resources;
    using Infrastructure.DataAccess.Entities;
    using Infrastructure.DataAccess.Enums;
    using Infrastructure.Extensions;
    using Infrastructure.Services.TelreRex;

    public class DocumentAdapter
    {
        /// <summary>
        /// Shared by the author helpers below and created once for each adapter.
        /// </summary>
        private readonly AuthorsAdapter _authorsAdapter;
        private const string NewlinePattern = @"\r\n|\n|\r";

        public DocumentAdapter()
        {
            _authorsAdapter = new AuthorsAdapter();
        }

        /// <summary>
        /// Results are mapped in response order, and each one gets a new Document, so no entity is
        /// reused.
        /// </summary>
        public List<Document> Adapt(Response<DocumentDto> documentResponse)
        {
            var documents = new List<Document>();
            foreach (var result in documentResponse.Results)
            {
                var document = new Document();
                Adapt(result, document);
                documents.Add(document);
            }

            return documents;
        }

        internal void Adapt(DocumentDto sourceDocumentDto, Document targetDocument)
        {
            // A value the converter does not recognise falls back to Unspecified, the default
            // passed in.
            var documentMainType =
                TelreRexEnumConverter.Convert<DocumentMainType>(sourceDocumentDto.DocumentMainType,
                    DocumentMainType.Unspecified).Value;

            var documentType = TelreRexEnumConverter
                .Convert<DocumentType>(sourceDocumentDto.DocumentType, DocumentType.Unspecified).Value;


            targetDocument.Version = sourceDocumentDto.Version;
            // Line breaks become single spaces so the title stays on one line. CRLF comes first in
            // the pattern, so it is replaced by one space, not two. A null or blank title is
            // replaced by the default title resource.
            targetDocument.Title = !string.IsNullOrWhiteSpace(sourceDocumentDto.Title)
                ? Regex.Replace(sourceDocumentDto.Title, NewlinePattern, " ")
                : Resources.Documents.DefaultDocumentTitle;
            targetDocument.JurisprudenceSimpleTitle = sourceDocumentDto.JurisprudenceSimpleTitle;
            targetDocument.Nro = sourceDocumentDto.Nro;
            // Jurisprudence documents take the first entry of their own signature list, or null
            // when that list is null or empty; every other main type uses the plain signature
            // field.
            targetDocument.Signature = documentMainType != DocumentMainType.Jurisprudence
                ? sourceDocumentDto.Signature
                : sourceDocumentDto.JurisprudenceSignature?.FirstOrDefault();
            targetDocument.ActValidity = TelreRexEnumConverter.Convert<ActValidity>(sourceDocumentDto.ActValidity?.Name);
            targetDocument.NonEvaluationDetail =
                TelreRexEnumConverter.Convert<NonEvaluationDetail>(sourceDocumentDto.NonEvaluationDetail);
            targetDocument.Authors = GetAuthors(sourceDocumentDto, documentMainType);
            targetDocument.GlobalCommentaryAuthors = GetGlobalCommentaryAuthors(sourceDocumentDto, documentType);
            targetDocument.PublicationAuthors = GetPublicationAuthors(sourceDocumentDto, documentType);
            targetDocument.DocumentMainType = documentMainType;
            targetDocument.DocumentType = documentType;
            targetDocument.DocumentSubtype = sourceDocumentDto.DocumentSubtype?.Name;
            targetDocument.GlossType = sourceDocumentDto.GlossType;
            // Edition places are joined with a comma and a space; a null list stays null, while an
            // empty list gives an empty string.
            targetDocument.EditionPlaces = sourceDocumentDto.EditionPlaces != null
                ? string.Join(", ", sourceDocumentDto.EditionPlaces)
                : null;
            targetDocument.Celex = sourceDocumentDto.Celex;

            // These date fields go through GetUtcDateTime, whereas the two change dates at the end
            // use ConvertFromTimeZoneToUtc instead.
            targetDocument.AnnouncedDate = GetUtcDateTime(sourceDocumentDto.AnnouncedDate);
            targetDocument.EffectiveDate = GetUtcDateTime(sourceDocumentDto.EffectiveDate);
            targetDocument.ActEffectiveDate = GetUtcDateTime(sourceDocumentDto.ActEffectiveDate);
            targetDocument.EffectiveDateAnnotated = StringJoinEffectiveDateAnnotated(sourceDocumentDto);
            targetDocument.ExpirationDate = GetUtcDateTime(sourceDocumentDto.ExpirationDate);
            targetDocument.ActExpirationDate = GetUtcDateTime(sourceDocumentDto.ActExpirationDate);
            targetDocument.EnactmentDate = GetUtcDateTime(sourceDocumentDto.EnactmentDate);
            targetDocument.IssueDate = GetUtcDateTime(sourceDocumentDto.IssueDate);
            targetDocument.NewsEntryDate = GetUtcDateTime(sourceDocumentDto.NewsEntryDate);
            targetDocument.NoveltyDate = GetUtcDateTime(sourceDocumentDto.NoveltyDate);

            targetDocument.ObjectValidity =
                TelreRexEnumConverter.Convert<ObjectValidity>(sourceDocumentDto.ObjectValidity);
            targetDocument.PublicationValidity =
                TelreRexEnumConverter.Convert<PublicationValidity>(sourceDocumentDto.PublicationValidity?.Name);
            targetDocument.QaValidity = TelreRexEnumConverter.Convert<QaValidity>(sourceDocumentDto.QaValidity?.Name);
            targetDocument.TemplateValidity =
                TelreRexEnumConverter.Convert<TemplateValidity>(sourceDocumentDto.TemplateValidity?.Name);
            targetDocument.CoverThumbnail = sourceDocumentDto.CoverThumbnail;
            targetDocument.Content = sourceDocumentDto.Content;
            targetDocument.MetadataChangeDate =
                DateTimeExtensions.ConvertFromTimeZoneToUtc(sourceDocumentDto.MetadataChangeDate);
            targetDocument.ContentChangeDate =
                DateTimeExtensions.ConvertFromTimeZoneToUtc(sourceDocumentDto.ContentChangeDate);
        }

        /// <summary>
        /// Jurisprudence documents use the genitive form of the first author, and fall back to the
        /// court when there is no author or no genitive form. Other types merge all author names
        /// into one sorted string.
        /// </summary>
        private string GetAuthors(DocumentDto sourceDocumentDto, DocumentMainType documentMainType)
        {
            if (documentMainType == DocumentMainType.Jurisprudence)
            {
                return sourceDocumentDto.Authors?.FirstOrDefault()?.GenitiveForm ?? sourceDocumentDto.Court;
            }

            return sourceDocumentDto.Authors == null
                ? null
                : _authorsAdapter.MergeAuthors(sourceDocumentDto.Authors.Select(x => x.Name).ToList());
        }

        private string GetGlobalCommentaryAuthors(DocumentDto sourceDocumentDto, DocumentType documentType)
        {
            if (documentType != DocumentType.GlobalCommentary)
            {
                return null;
            }

            if (sourceDocumentDto.GlobalCommentaryAuthors == null)
            {
                return null;
            }

            // Only global commentary documents get this value. Each author is paired with the
            // short names of its roles, which MergeAuthorsWithRoles puts in parentheses after the
            // name.
            return _authorsAdapter.MergeAuthorsWithRoles(
                sourceDocumentDto.GlobalCommentaryAuthors
                    .Select(a => (a.Author.Name, a.Roles?.Select(r => r.ShortName))).ToList());
        }

        private string GetPublicationAuthors(DocumentDto sourceDocumentDto, DocumentType documentType)
        {
            // When NotIn reports the type as neither Book nor Journal, no publication authors are
            // set.
            if (documentType.NotIn(DocumentType.Book, DocumentType.Journal))
            {
                return null;
            }

            if (sourceDocumentDto.PublicationAuthors == null)
            {
                return null;
            }

            return _authorsAdapter.MergeAuthorsWithRoles(
                sourceDocumentDto.PublicationAuthors.Select(a => (a.Author.Name, a.Roles?.Select(r => r.ShortName)))
                    .ToList());
        }

        /// <summary>
        /// Null passes through, so an absent date stays absent; other values go through
        /// ConvertToUtc.
        /// </summary>
        private DateTime? GetUtcDateTime(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return null;
            }

            return DateTimeExtensions.ConvertToUtc((DateTime)dateTime);
        }

        private string StringJoinEffectiveDateAnnotated(DocumentDto sourceDocumentDto)
        {
            //Make sure that the main date is the first, followed by dates ordered chronologically
            var orderedList = sourceDocumentDto.EffectiveDateAnnotated?.OrderBy(x => x.MainDate ? 0 : 1)
                .ThenBy(x => x.Date)
                .Select(x => x.Date.ConvertToDayFullMonthYearString()).ToArray();

            // The dates are joined with a bare comma, unlike the comma and space used for edition
            // places.
            return orderedList != null ? string.Join(",", orderedList) : null;
        }
    }
}
