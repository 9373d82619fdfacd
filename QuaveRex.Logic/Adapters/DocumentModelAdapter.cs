/*
 * Maps stored briefcase and history entries into DocumentModel view models. Each public path first
 * copies the fields that belong to the entry itself, such as its date and SIP URL. It then hands
 * the underlying Document to the shared private AdaptDocument. That method copies the document's
 * own fields, builds the title through DocumentTitleAdapter, and derives the date and validity
 * from the document type. The only state is the two helper adapters created in the constructor, so
 * the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.Adapters
{
    public class DocumentModelAdapter
    {
        private readonly AuthorsAdapter _authorsAdapter;
        private readonly DocumentTitleAdapter _documentTitleAdapter;

        public DocumentModelAdapter()
        {
            this._authorsAdapter = new AuthorsAdapter();
            this._documentTitleAdapter = new DocumentTitleAdapter();
        }

        /// <summary>
        /// Only briefcase entries carry Folders. The Document is read without a null check, so an
        /// entry whose Document is null fails inside AdaptDocument.
        /// </summary>
        public DocumentModel AdaptBriefcaseDocument(Briefcase sourceBriefcaseEntity)
        {
            var briefcaseDocumentModel = new DocumentModel();

            briefcaseDocumentModel.EntryDateTime = sourceBriefcaseEntity.Date;
            briefcaseDocumentModel.Folders = sourceBriefcaseEntity.Folders;
            briefcaseDocumentModel.SipUrl = sourceBriefcaseEntity.DocumentSipUrl;

            this.AdaptDocument(briefcaseDocumentModel, sourceBriefcaseEntity.Document);

            return briefcaseDocumentModel;
        }

        /// <summary>
        /// Each entry is mapped on its own, in input order. ToList runs the mapping at once rather
        /// than deferring it until the list is enumerated.
        /// </summary>
        public IList<DocumentModel> AdaptHistoryDocuments(IEnumerable<History> sourceHistoryDocumentEntities)
        {
            return sourceHistoryDocumentEntities
                .Select(this.AdaptHistoryDocument)
                .ToList();
        }

        /// <summary>
        /// Fills the same fields as AdaptBriefcaseDocument except Folders, which stays at its
        /// default.
        /// </summary>
        public DocumentModel AdaptHistoryDocument(History sourceHistoryEntity)
        {
            var historyDocumentModel = new DocumentModel();

            historyDocumentModel.EntryDateTime = sourceHistoryEntity.Date;
            historyDocumentModel.SipUrl = sourceHistoryEntity.DocumentSipUrl;

            this.AdaptDocument(historyDocumentModel, sourceHistoryEntity.Document);

            return historyDocumentModel;
        }

        /// <summary>
        /// Fills an already created model in place, so the entry-level fields the caller set
        /// beforehand are kept.
        /// </summary>
        private void AdaptDocument(DocumentModel documentModel, Document document)
        {
            documentModel.Nro = document.Nro;
            documentModel.Version = document.Version;

            documentModel.DocumentMainType = document.DocumentMainType;
            documentModel.DocumentType = document.DocumentType;
            documentModel.DocumentSubtype = document.DocumentSubtype;
            documentModel.GlossType = document.GlossType;
            documentModel.Title = this._documentTitleAdapter.Adapt(document);

            documentModel.Signature = document.Signature;
            documentModel.DocumentDate = this.GetDocumentDate(document);

            documentModel.MainEditionPlace = document.EditionPlaces;
            documentModel.EffectiveDate = document.EffectiveDate;
            documentModel.ExpirationDate = document.ExpirationDate;

            documentModel.NoveltyDate = document.NoveltyDate;
            documentModel.Validity = this.GetDocumentValidity(document);

            documentModel.CoverThumbnail = document.CoverThumbnail;

            documentModel.Authors = document.Authors;
            // GetFirstAuthor is only called when Authors has non-whitespace text. For example,
            // Authors of "  " keeps "  " in Authors but leaves MainAuthor null.
            documentModel.MainAuthor = !string.IsNullOrWhiteSpace(document.Authors)
                    ? this._authorsAdapter.GetFirstAuthor(document.Authors)
                    : null;
        }

        /// <summary>
        /// Chooses which stored date stands for the document. The enactment group returns
        /// EnactmentDate, and Dercs, Diplomat and License return IssueDate. Any type not listed,
        /// for example Directive, yields null even when the entity has dates set.
        /// </summary>
        private DateTime? GetDocumentDate(Document documentEntity)
        {
            switch (documentEntity.DocumentType)
            {
                case DocumentType.Constitution:
                case DocumentType.CheckedConstitutional:
                case DocumentType.CheckedLaw:
                case DocumentType.Law:
                case DocumentType.Decree:
                case DocumentType.DecreeLaw:
                case DocumentType.Order:
                case DocumentType.Resolution:
                case DocumentType.OrdinanceCoGovernment:
                    return documentEntity.EnactmentDate;

                case DocumentType.Dercs:
                case DocumentType.Diplomat:
                case DocumentType.License:
                    return documentEntity.IssueDate;

                case DocumentType.EcourtVerdict:
                case DocumentType.EurSytatia:
                    return documentEntity.NewsEntryDate;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the base Enum type so that validity values of different enum types can share one
        /// Validity property. Types not listed yield null.
        /// </summary>
        private Enum GetDocumentValidity(Document documentEntity)
        {
            switch (documentEntity.DocumentType)
            {
                case DocumentType.Constitution:
                case DocumentType.CheckedConstitutional:
                case DocumentType.CheckedLaw:
                case DocumentType.Law:
                case DocumentType.Decree:
                case DocumentType.DecreeLaw:
                    // When ActValidity is NotToEvaluate and a NonEvaluationDetail exists, the
                    // detail is shown instead. NotToEvaluate with a null detail returns
                    // NotToEvaluate itself. The (Enum) cast gives both branches of the conditional
                    // a common type.
                    return documentEntity.ActValidity == ActValidity.NotToEvaluate && documentEntity.NonEvaluationDetail != null
                            ? (Enum)documentEntity.NonEvaluationDetail
                            : documentEntity.ActValidity;

                // Order uses EnactmentDate for its date but ObjectValidity for its validity, so
                // the two switches group types differently.
                case DocumentType.Order:
                case DocumentType.License:
                case DocumentType.OrdinanceCoGovernment:
                    return documentEntity.ObjectValidity;

                case DocumentType.CheckedDirective:
                case DocumentType.CheckedRegulation:
                case DocumentType.Eurico:
                case DocumentType.Directive:
                case DocumentType.Regulation:
                    return documentEntity.PublicationValidity;

                case DocumentType.JudgmentCode:
                    return documentEntity.QaValidity;

                case DocumentType.TreatyTemplate:
                    return documentEntity.TemplateValidity;

                default:
                    return null;
            }
        }
    }
}
