/*
 * Builds the header texts of the document browser from one Document. SetParams stores the
 * document, and Initialize rejects a null one and then fills the header. Status text, status color
 * and the novelty flag come from the injected status object, and the title comes from a title
 * adapter. Signature and version details depend on the main type and, for acts and tools, on the
 * document type. Every property has a private setter that goes through SetPropertyValue, so only
 * these methods change them.
 */
using System;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Logic.Adapters;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Header zone of the document browser.
    /// </summary>
    internal class DocumentHeaderViewModel : ViewModelBase, IDocumentHeaderViewModel
    {
        #region members

        // Injected dependencies.
        private readonly IDocumentStatus _documentStatus;

        // Header properties.
        private Document _document;
        /// <summary>
        /// These fields back the header properties below and are written only through the
        /// properties' private setters.
        /// </summary>
        private string _title;
        private string _signature;
        private string _status;
        private string _statusColor;
        private string _versionDetails;
        private bool _isNovelty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get => _title;
            private set => SetPropertyValue(ref _title, value);
        }

        /// <summary>
        /// Gets the document's signature.
        /// </summary>
        public string Signature
        {
            get => _signature;
            private set => SetPropertyValue(ref _signature, value);
        }

        /// <summary>
        /// Gets the document status.
        /// </summary>
        public string Status
        {
            get => _status;
            private set => SetPropertyValue(ref _status, value);
        }

        /// <summary>
        /// Gets the document status color.
        /// </summary>
        public string StatusColor
        {
            get => _statusColor;
            private set => SetPropertyValue(ref _statusColor, value);
        }

        /// <summary>
        /// Gets document version details.
        /// </summary>
        public string VersionDetails
        {
            get => _versionDetails;
            private set => SetPropertyValue(ref _versionDetails, value);
        }

        /// <summary>
        /// Is the law in force, but not yet applicable.
        /// </summary>
        public bool IsNovelty
        {
            get => _isNovelty;
            private set => SetPropertyValue(ref _isNovelty, value);
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public Document Document
        {
            get => _document;
            private set => SetPropertyValue(ref _document, value);
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentHeaderViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">Injected logger factory.</param>
        /// <param name="unitOfWorkFactory">Injected unit of work factory.</param>
        /// <param name="documentStatus">Injected document status manager.</param>
        public DocumentHeaderViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IDocumentStatus documentStatus)
            : base(loggerFactory, unitOfWorkFactory) => _documentStatus = documentStatus;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the params.
        /// </summary>
        /// <param name="params">Parametres.</param>
        public override void SetParams(object @params)
        {
            // The pattern test is false for null as well as for any other type, so a null params
            // object also throws.
            if (!(@params is DocumentHeaderParams documentHeaderParams))
            {
                throw new InvalidOperationException("Invalid params type.");
            }

            // A null Document is accepted here and rejected only later, in Initialize.
            Document = documentHeaderParams.Document;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // Initialize has to run after SetParams, because the document is known only once
            // SetParams has stored it.
            if (Document == null)
            {
                throw new InvalidOperationException("Document is null.");
            }

            SetHeaderProperties();
        }

        /// <summary>
        /// Sets specific header properties.
        /// </summary>
        private void SetHeaderProperties()
        {
            // The status object gets the document before its three status properties are read
            // below, so those values describe this document.
            _documentStatus.SetDocument(_document);

            var documentTitleAdapter = new DocumentTitleAdapter();
            Title = documentTitleAdapter.Adapt(_document);

            Status = _documentStatus.DocumentStatusText;
            StatusColor = _documentStatus.StatusHexColor;

            IsNovelty = _documentStatus.IsNovelty;
            // Both values are reset before the type switch. Without this, a main type with no
            // case, or a case that sets only one value, would keep the text from an earlier call.
            Signature = null;
            VersionDetails = null;

            // Main types not listed here leave Signature and VersionDetails null.
            switch (_document.DocumentMainType)
            {
                case DocumentMainType.Act:
                    SetActHeaderProperties();
                    break;
                case DocumentMainType.InternalAct:
                case DocumentMainType.Decree:
                    // If EditionPlaces is null, the signature is null rather than the label alone.
                    Signature = _document.EditionPlaces != null
                        ? $"{Resources.DocumentBrowser.HeaderPublicatedLabel} {_document.EditionPlaces}"
                        : null;
                    break;
                case DocumentMainType.Tool:
                    SetToolHeaderProperties();
                    break;
                case DocumentMainType.Analysis:
                    Signature = Resources.Documents.AnalysisLabel;
                    break;
                case DocumentMainType.Procedure:
                    Signature = Resources.Documents.ProcedureLabel;
                    // A procedure effective from one date with no expiration gets the from-label
                    // and that date as its version text.
                    VersionDetails = BuildVersionFromTo();
                    break;
            }
        }

        /// <summary>
        /// Sets law header properties.
        /// </summary>
        private void SetActHeaderProperties()
        {
            // Book and LegalText have their own branches, and every other act type falls through
            // to the default properties.
            switch (_document.DocumentType)
            {
                case DocumentType.Book:
                    VersionDetails = $"{Resources.Documents.Version} -TODO-";
                    break;
                case DocumentType.LegalText:
                    Signature = _document.Signature;
                    VersionDetails = $"{Resources.DocumentBrowser.HeaderActTranslationLegalStatusDateLabel} -TODO-";
                    break;
                default:
                    SetActDefaultHeaderProperties();
                    break;
            }
        }

        /// <summary>
        /// Sets the default values for header's components of the act.
        /// </summary>
        private void SetActDefaultHeaderProperties()
        {
            // If the document's Signature is null and AnnouncedDate has a value, += treats null as
            // empty, so the result is only the formatted date text.
            Signature = _document.Signature;
            if (_document.AnnouncedDate.HasValue)
            {
                // The announced date is converted from UTC and formatted year-month-day before it
                // is inserted into the resource format string.
                Signature += string.Format(
                    Resources.DocumentBrowser.HeaderActSignatureWithDate,
                    _document.AnnouncedDate.Value.ConvertFromUtc().ConvertToYearMonthDayString());
            }

            VersionDetails = BuildVersionFromTo();
        }

        /// <summary>
        /// Sets specific header properties for tools.
        /// </summary>
        private void SetToolHeaderProperties()
        {
            // Tool types not listed here leave both values null, as reset by SetHeaderProperties.
            switch (_document.DocumentType)
            {
                case DocumentType.Customs:
                case DocumentType.AgriculturalTax:
                    VersionDetails = BuildVersionFromTo();
                    break;
                case DocumentType.OutsideBoard:
                case DocumentType.BoardConvention:
                    // This branch has no null check, unlike the decree branch, so a null
                    // EditionPlaces gives the label followed by a space.
                    Signature = $"{Resources.DocumentBrowser.HeaderPublicatedLabel} {_document.EditionPlaces}";
                    break;
                case DocumentType.Norm:
                    Signature = Resources.Documents.NormLabel;
                    break;
                case DocumentType.AccountingPlan:
                    Signature = Resources.Documents.AccountingPlan;
                    break;
            }
        }

        /// <summary>
        /// Builds the version from-to details.
        /// </summary>
        /// <returns>Details in from-to format.</returns>
        private string BuildVersionFromTo()
        {
            // The text starts empty, so a document with neither date gets an empty string, not
            // null.
            var versionDetails = string.Empty;
            if (_document.EffectiveDate != null)
            {
                // Only the effective date gives "from-label date". If the expiration date is also
                // set, " to-label date" is appended after it.
                versionDetails += Resources.DocumentBrowser.HeaderVersionFrom + " " +
                                  _document.EffectiveDate.Value.ConvertFromUtc().ConvertToDayFullMonthYearString();
            }

            // When only the expiration date is set, the result starts with a space, as in "
            // to-label date", because the separator is added unconditionally.
            if (_document.ExpirationDate != null)
            {
                versionDetails += " " + Resources.DocumentBrowser.HeaderVersionTo + " " +
                                  _document.ExpirationDate.Value.ConvertFromUtc().ConvertToDayFullMonthYearString();
            }

            // Each date is converted from UTC and written as day, full month and year.
            return versionDetails;
        }

        #endregion
    }
}
