/*
 * Builds a metrics panel and an optional ribbon from a document record and inserts them into the
 * document's rendered markup tree. Transform picks a MetricsGeneratorBase subclass by the
 * document's main type. It asks that generator for the fields, the color classes and the ribbon
 * images, turns the fields into a div of key/value rows, and places the panel and then the ribbon
 * at the start of the document-body div. It also gives body the border color class. The tree, its
 * namespace, the generator and the fields live in instance fields for one Transform call, so the
 * private helpers need Transform to have set them first.
 */
using System.Xml.Linq;
using QuaveRex.Assets;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator;
using System.Linq;
using System.Collections.Generic;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class MetricsTransformer : IMetricsTransformer
    {
        /// <summary>
        /// Replaced at the start of every Transform call and then by the generator's list, so it
        /// only holds fields for the current document.
        /// </summary>
        private List<MetricsField> _metricsFields = new List<MetricsField>();
        /// <summary>
        /// Taken from the root so every element created here lands in the same namespace as the
        /// page's own elements rather than in the empty namespace.
        /// </summary>
        private XNamespace _xNamespace;
        private XDocument _xDocument;

        /// <summary>
        /// Base class of the panel; GenerateMetric also compares the built class string against it
        /// to detect a generator that supplied no color class.
        /// </summary>
        private const string MetricsClass = "metrics";
        private const string MetricsRowClass = "metrics-row";
        private const string MetricsLeftClass = "metrics-left";
        private const string MetricsRightClass = "metrics-right";
        private const string MetricsRibbonClass = "metrics-ribbon";
        private const string MetricsRibbonImageClass = "metrics-ribbon-image";
        private const string MetricsRibbonTransparentImageClass = "metrics-ribbon-transparent-image";
        private const string DocumentBodyClass = "document-body";
        private readonly ILogger _logger;
        private readonly IRibbonImageGenerator _ribbonImageGenerator;
        private readonly IDocumentStatus _documentStatus;
        private MetricsGeneratorBase _metricsGenerator;
        private Document _document;

        /// <summary>
        /// The logger is created for the runtime type; the ribbon image generator and the document
        /// status are only handed on to the metrics generators.
        /// </summary>
        public MetricsTransformer(ILoggerFactory loggerFactory, IRibbonImageGenerator ribbonImageGenerator, IDocumentStatus documentStatus)
        {
            _logger = loggerFactory.Create(GetType());
            _ribbonImageGenerator = ribbonImageGenerator;
            _documentStatus = documentStatus;
        }

        /// <summary>
        /// The fields below must be assigned before CreateMetricsGenerator and the helpers read
        /// them. A main type with no generator leaves xDocument untouched.
        /// </summary>
        public void Transform(XDocument xDocument, Document document)
        {
            _metricsFields = new List<MetricsField>();
            _document = document;
            _xDocument = xDocument;
            _xNamespace = _xDocument.Root.Name.Namespace;
            _metricsGenerator = CreateMetricsGenerator();

            if (_metricsGenerator == null)
            {
                _logger.Debug("Metrics generator is null.");

                return;
            }

            _logger.Debug($"MetricsColorClass: {_metricsGenerator.GetMetricsColorClass()}");
            _logger.Debug($"DocumentBorderColorClass: {_metricsGenerator.GetDocumentBorderColorClass()}");

            XElement metricsElement = GenerateMetrics();

            InsertMetricsToDocument(metricsElement);
        }

        /// <summary>
        /// Maps each handled DocumentMainType to its generator, each built from the same three
        /// dependencies; any other main type yields null, which Transform treats as nothing to add.
        /// </summary>
        private MetricsGeneratorBase CreateMetricsGenerator()
        {
            _logger.Debug($"Create metrics generator for document main type: {_document.DocumentMainType}, subtype: {_document.DocumentSubtype ?? "null"}");

            switch (_document.DocumentMainType)
            {
                case DocumentMainType.Act:
                    return new ActMetricsGenerator(_ribbonImageGenerator, _documentStatus, _document);
                case DocumentMainType.Publication:
                    return new PublicationMetricsGenerator(_ribbonImageGenerator, _documentStatus, _document);
                case DocumentMainType.Procedure:
                    return new ProcedureMetricsGenerator(_ribbonImageGenerator, _documentStatus, _document);
                case DocumentMainType.Qa:
                    return new QaMetricsGenerator(_ribbonImageGenerator, _documentStatus, _document);
                case DocumentMainType.Tool:
                    return new ToolMetricsGenerator(_ribbonImageGenerator, _documentStatus, _document);
                case DocumentMainType.Jurisprudence:
                    return new JurisprudenceMetricsGenerator(_ribbonImageGenerator,_documentStatus,_document);
            }

            return null;
        }

        /// <summary>
        /// Returns null without a generator; otherwise loads the fields and builds the panel, which
        /// can itself still be null.
        /// </summary>
        private XElement GenerateMetrics()
        {
            if (_metricsGenerator == null)
            {
                return null;
            }

            FillMetricFields();

            return GenerateMetric();
        }

        /// <summary>
        /// A null panel means no color class was given, so the body class and the ribbon are
        /// skipped as well. Without a body element the tree is left unchanged.
        /// </summary>
        private void InsertMetricsToDocument(XElement metricElement)
        {
            if (metricElement == null)
            {
                return;
            }

            XElement bodyElement = _xDocument.GetSingleElementByTagName("body");
            XElement divBodyElement = _xDocument.GetSingleElementByClassName("div", DocumentBodyClass);

            if (bodyElement == null)
            {
                return;
            }

            // Metrics go first into the document-body div, and the ribbon is added first
            // afterwards, so the final order is ribbon, metrics, then the original content.
            divBodyElement.AddFirst(metricElement);

            // Overwrites any class already present on body with the generator's border color
            // class.
            bodyElement.SetAttributeValue("class", _metricsGenerator.GetDocumentBorderColorClass());
            AddRibbonToDocumentBody(divBodyElement);
        }

        

        private void FillMetricFields()
        {
            _metricsFields = _metricsGenerator.GetMetricsFields();
            _logger.Debug($"Metrics contains {_metricsFields.Count} fields.");
        }

        /// <summary>
        /// Builds div.metrics with one row per field. Example: a color class of "" gives "metrics "
        /// trimmed to "metrics", which equals MetricsClass, so null is returned and nothing is
        /// inserted.
        /// </summary>
        private XElement GenerateMetric()
        {
            var divElement = new XElement(CreateXName("div"));

            var metricsClass = BuildMetricsClass();

            if (metricsClass == MetricsClass)
            {
                return null;
            }

            divElement.SetAttributeValue("class", metricsClass);

            if (_metricsFields.Any())
            {
                // Enumerable.OrderBy is stable, so fields with equal Order keep the generator's
                // order; the lazy Select runs when Add enumerates it.
                var rows = _metricsFields.OrderBy(x => x.Order).Select(CreateMetricsRow);
                divElement.Add(rows);
            }
            else
            {
                // A single space gives the empty panel text content, so it serializes with an
                // opening and a closing tag instead of as a self-closing div.
                divElement.SetValue(" ");
            }

            return divElement;
        }

        private string BuildMetricsClass()
        {
            return $"{MetricsClass} {_metricsGenerator.GetMetricsColorClass()}".Trim();
        }

        /// <summary>
        /// Each row is div.metrics-row holding div.metrics-left with the key and div.metrics-right
        /// with the value.
        /// </summary>
        private XElement CreateMetricsRow(MetricsField metricsField)
        {
            var rowDivElement = new XElement(CreateXName("div"));
            rowDivElement.SetAttributeValue("class", MetricsRowClass);

            rowDivElement.Add(CreateMetricsColumn(MetricsLeftClass, metricsField.Key));
            rowDivElement.Add(CreateMetricsColumn(MetricsRightClass, metricsField.Value));

            return rowDivElement;
        }

        private XElement CreateMetricsColumn(string classAttributeValue, string value)
        {
            var divElement = new XElement(CreateXName("div"));
            divElement.SetAttributeValue("class", classAttributeValue);
            // SetValue stores the string as text, so any markup in a key or value is escaped on
            // output rather than parsed.
            divElement.SetValue(value);

            return divElement;
        }

        /// <summary>
        /// Adds the ribbon as the first child of the document-body div, and only when the generator
        /// supplies a ribbon image.
        /// </summary>
        private void AddRibbonToDocumentBody(XElement bodyElement)
        {
            if (CreateRibbon() != null)
                bodyElement.AddFirst(CreateRibbon());
        }

        /// <summary>
        /// Returns null when the generator has no ribbon image. Otherwise it returns
        /// div.metrics-ribbon with the main image and then the transparent image. A null
        /// transparent image leaves that img without src, since SetAttributeValue with null removes
        /// the attribute.
        /// </summary>
        private XElement CreateRibbon()
        {
            var ribbonDivElement = new XElement(CreateXName("div"));

            string ribbonImage = _metricsGenerator.GetRibbonImage();

            if (ribbonImage == null)
            {
                return null;
            }

            XElement ribbonImageElement = new XElement(CreateXName("img"));
            ribbonImageElement.SetAttributeValue("class", MetricsRibbonImageClass);
            ribbonImageElement.SetAttributeValue("src", ribbonImage);

            string transparentRibbonImage = _metricsGenerator.GetTransparentRibbonImage();

            XElement ribbonTransparentImageElement = new XElement(CreateXName("img"));
            ribbonTransparentImageElement.SetAttributeValue("class", MetricsRibbonTransparentImageClass);
            ribbonTransparentImageElement.SetAttributeValue("src", transparentRibbonImage);

            ribbonDivElement.SetAttributeValue("class", MetricsRibbonClass);
            ribbonDivElement.Add(ribbonImageElement);
            ribbonDivElement.Add(ribbonTransparentImageElement);

            return ribbonDivElement;
        }

        /// <summary>
        /// Prefixes the local name with the namespace captured in Transform.
        /// </summary>
        private XName CreateXName(string elementName)
        {
            return _xNamespace + elementName;
        }
    }
}
