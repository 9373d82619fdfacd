/*
 * Turns a Document into display values for its status: a localized status text, a ribbon text, a
 * hex color and two CSS classes. SetDocument stores the document and runs SetProperties.
 * SetProperties first picks the text and color by main type, document type and the matching
 * validity enum, then derives the CSS classes from the chosen color. BuildStatusHexColor both
 * returns the color and writes it into StatusHexColor, which is the state the later CSS step
 * reads.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.Utils;
using System;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace QuaveRex.Logic.Utils
{
    public class DocumentStatus : IDocumentStatus
    {
        /// <summary>
        /// CSS classes for the metrics block; SetCssClasses picks one by matching StatusHexColor
        /// against the color constants below.
        /// </summary>
        private const string MetricsGreen = "metrics-green";
        private const string MetricsViolet = "metrics-violet";
        private const string MetricsDark = "metrics-dark";
        private const string MetricsBlue = "metrics-blue";

        private const string DocumentBorderGreen = "border-green";
        private const string DocumentBorderViolet = "border-violet";
        private const string DocumentBorderDark = "border-dark";
        private const string DocumentBorderBlue = "border-blue";

        /// <summary>
        /// Colors that BuildStatusHexColor writes into StatusHexColor; SetCssClasses has a case for
        /// each except StrongVioletStatusColor, so that color leaves both CSS classes as they were.
        /// </summary>
        private const string GreenStatusColor = "#77bf4f";
        private const string VioletStatusColor = "#b67ae5";
        private const string StrongVioletStatusColor = "#9c27b7";
        private const string BlueStatusColor = "#65ace2";
        private const string DarkStatusColor = "#a3a3a3";

        /// <summary>
        /// Publication types whose status text and color come from PublicationValidity; other
        /// publication types get no status text.
        /// </summary>
        private readonly DocumentType[] _publicationsWithRibbon =
        {
            DocumentType.Book,
            DocumentType.Monograph,
            DocumentType.PapersInCollection,
            DocumentType.TechnicalPublication
        };
        /// <summary>
        /// Source of enum display texts, looked up by GetDescriptionString with keys built from the
        /// enum type and member name.
        /// </summary>
        private readonly ResourceManager _resourceManager = QuaveRex.Assets.Resources.Enums.ResourceManager;

        /// <summary>
        /// Null until SetDocument runs; IsNovelty and every status helper dereference it.
        /// </summary>
        private Document _document;

        public string DocumentStatusText { get; private set; }
        public string RibbonText { get; private set; }
        public string StatusHexColor { get; private set; }
        public string DocumentBorderCssClass { get; private set; }
        /// <summary>
        /// Evaluated on each read against the current UTC time, not fixed when SetDocument runs: a
        /// NoveltyDate exactly 14 days old still counts, one 15 days old does not, and a future
        /// date also counts.
        /// </summary>
        public bool IsNovelty => _document.NoveltyDate is not null && _document.NoveltyDate >= DateTime.UtcNow.AddDays(-14);
        public string MetricsCssClass { get; private set; }

        /// <summary>
        /// Text and color must be set first, because the CSS classes are derived from
        /// StatusHexColor.
        /// </summary>
        private void SetProperties()
        {
            SetDocumentStatusTextAndColor();
            SetCssClasses();
        }

        private void SetDocumentStatusTextAndColor()
        {
            // Branches that assign no color, such as Calculation and default, keep StatusHexColor
            // from the previous document; Calculation keeps the previous status text as well.
            switch (_document.DocumentMainType)
            {
                case DocumentMainType.Act:
                    DocumentStatusText = GetActDocumentStatus();
                    break;
                case DocumentMainType.Publication:
                    // Book-like types take both color and text from PublicationValidity.
                    if (_publicationsWithRibbon.Any(x => x == _document.DocumentType))
                    {
                        BuildStatusHexColor(_document.PublicationValidity);
                        DocumentStatusText = GetDocumentStatus(_document.PublicationValidity);
                        break;
                    }
                    else if (_document.DocumentType == DocumentType.FreeArticle)
                    {
                        StatusHexColor = null;
                        DocumentStatusText = null;
                        break;
                    }
                    // Any other publication type is shown green with no status text.
                    StatusHexColor = GreenStatusColor;
                    DocumentStatusText = null;
                    break;
                case DocumentMainType.Tool:
                    DocumentStatusText = GetToolDocumentStatus();
                    break;
                case DocumentMainType.Qa:
                    BuildStatusHexColor(_document.QaValidity);
                    DocumentStatusText = GetDocumentStatus(_document.QaValidity);
                    break;
                case DocumentMainType.Object:
                    BuildStatusHexColor(_document.ObjectValidity);
                    DocumentStatusText = GetDocumentStatus(_document.ObjectValidity);
                    break;
                case DocumentMainType.Calculation:
                    break;
                default:
                    DocumentStatusText = null;
                    break;
            }

            // RibbonText is only updated for non-null text; otherwise it keeps its earlier value.
            if (DocumentStatusText is not null)
            {
                // Removes the act label from the status text and trims the leftover spaces, so the
                // ribbon shows only the validity wording.
                RibbonText = DocumentStatusText.Replace(QuaveRex.Assets.Resources.Documents.ActLabel, string.Empty).Trim();
            }
        }

        private void SetCssClasses()
        {
            // Matches exact constant strings; null or the strong violet color match no case and
            // leave both classes unchanged.
            switch (StatusHexColor)
            {
                case GreenStatusColor:
                    MetricsCssClass = MetricsGreen;
                    DocumentBorderCssClass = DocumentBorderGreen;
                    break;

                case VioletStatusColor:
                    MetricsCssClass = MetricsViolet;
                    DocumentBorderCssClass = DocumentBorderViolet;
                    break;

                case BlueStatusColor:
                    MetricsCssClass = MetricsBlue;
                    DocumentBorderCssClass = DocumentBorderBlue;
                    break;

                case DarkStatusColor:
                    MetricsCssClass = MetricsDark;
                    DocumentBorderCssClass = DocumentBorderDark;
                    break;
            }
        }

        /// <summary>
        /// Must be called before any property is read; each call re-runs the whole status pipeline
        /// for the given document.
        /// </summary>
        public void SetDocument(Document document)
        {
            _document = document;
            SetProperties();
        }

        /// <summary>
        /// Works by member name, so any enum with a member named Actual, Archive or Waiting maps
        /// the same way; a value named Archive gives violet, or the strong violet when isMetadata
        /// is true. Any other name, including an undefined value for which Enum.GetName returns
        /// null, gives dark. A null value returns null and leaves StatusHexColor unchanged.
        /// </summary>
        public string BuildStatusHexColor(Enum value, bool isMetadata = false)
        {
            if(value == null)
            {
                return null;
            }
            string valueName = Enum.GetName(value.GetType(), value);

            switch (valueName)
            {
                case "Actual":
                    StatusHexColor = GreenStatusColor;
                    break;
                case "Archive":
                    if (isMetadata)
                    {
                        StatusHexColor = StrongVioletStatusColor;
                    }
                    else
                    {
                        StatusHexColor = VioletStatusColor;
                    }
                    break;
                case "Waiting":
                    StatusHexColor = BlueStatusColor;
                    break;
                default:
                    StatusHexColor = DarkStatusColor;
                    break;
            }

            return StatusHexColor;
        }

        /// <summary>
        /// Null gives null text; otherwise the localized description is looked up.
        /// </summary>
        public string GetDocumentStatus(Enum value)
        {
            return value is null ? null : GetDescriptionString(value.GetType(), value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Checks run in order: object acts use ObjectValidity, information acts are green without
        /// text, a NotRepresenting act with a NonEvaluationDetail is described by that detail, and
        /// every other act by ActValidity.
        /// </summary>
        private string GetActDocumentStatus()
        {
            if (_document.DocumentType is DocumentType.ObjectAct)
            {
                BuildStatusHexColor(_document.ObjectValidity);
                return GetDocumentStatus(_document.ObjectValidity);
            }
            else if (_document.DocumentType is DocumentType.InformationAct)
            {
                StatusHexColor = GreenStatusColor;
                return null;
            }
            else if (_document.ActValidity is ActValidity.NotRepresenting && _document.NonEvaluationDetail is not null)
            {
                BuildStatusHexColor(_document.NonEvaluationDetail);
                return GetDocumentStatus(_document.NonEvaluationDetail);
            }
            else
            {
                BuildStatusHexColor(_document.ActValidity);
                return GetDocumentStatus(_document.ActValidity);
            }
        }

        /// <summary>
        /// Each tool type reads its own validity field; newsletters are green without text, and
        /// unlisted types return null without setting a color.
        /// </summary>
        private string GetToolDocumentStatus()
        {
            switch (_document.DocumentType)
            {
                case DocumentType.Herbs:
                case DocumentType.TemplatesCatalog:
                    BuildStatusHexColor(_document.TemplateValidity);
                    return GetDocumentStatus(_document.TemplateValidity);

                case DocumentType.Ontology:
                case DocumentType.OntologyReport:
                    BuildStatusHexColor(_document.ObjectValidity);
                    return GetDocumentStatus(_document.ObjectValidity);

                case DocumentType.WebPublicationCatalog:
                case DocumentType.Webinar:
                    BuildStatusHexColor(_document.PublicationValidity);
                    return GetDocumentStatus(_document.PublicationValidity);

                case DocumentType.SytatiaNewsletter:
                    StatusHexColor = GreenStatusColor;
                    return null;

                default:
                    return null;
            }
        }

        private string GetDescriptionString(Type enumType, Enum enumValue, CultureInfo culture)
        {
            // An enum type Foo with member Bar gives the key "Foo_Bar"; if the resource has no
            // entry for it in that culture, the member's ToString result is used instead.
            var key = $"{enumType.Name}_{Enum.GetName(enumType, enumValue)}";
            return _resourceManager.GetString(key, culture) ?? enumValue.ToString();
        }
    }
}
