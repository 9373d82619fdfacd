/*
 * Holds what every metrics generator shares: the document, its status object, the ribbon
 * generator, and four presentation values. Subclasses set those values in their constructors and
 * expose them through the virtual getters. The class also builds fields, formats dates, and wraps
 * generated ribbon PNGs as base64 data URIs.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Utils;
using System;
using System.Collections.Generic;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal abstract class MetricsGeneratorBase
    {
        protected readonly Document DocumentEntity;
        protected readonly IRibbonImageGenerator RibbonImageGenerator;
        protected readonly IDocumentStatus DocumentStatus;

        protected string MetricsColor;
        protected string DocumentBorderColor;
        protected string RibbonImage;
        protected string TransparentRibbonImage;

        protected MetricsGeneratorBase(IRibbonImageGenerator ribbonImageGenerator, IDocumentStatus documentStatus, Document documentEntity)
        {
            RibbonImageGenerator = ribbonImageGenerator;
            DocumentEntity = documentEntity;
            DocumentStatus = documentStatus;
            // Binds the status to this document before any subclass constructor body runs, so
            // status reads in subclasses see this document.
            DocumentStatus.SetDocument(DocumentEntity);
        }

        public abstract List<MetricsField> GetMetricsFields();

        public virtual string GetMetricsColorClass() => MetricsColor;

        public virtual string GetRibbonImage() => RibbonImage;

        public virtual string GetTransparentRibbonImage() => TransparentRibbonImage;

        public virtual string GetDocumentBorderColorClass() => DocumentBorderColor;

        protected MetricsField CreateMetricsField(int order, string key, string value)
            => new MetricsField
            {
                Order = order,
                Key = key,
                Value = value,
            };

        /// <summary>
        /// Stored dates are treated as UTC and converted before they are formatted as day, full
        /// month and year.
        /// </summary>
        protected string ConvertDateTimeToString(DateTime dateTime)
            => dateTime.ConvertFromUtc().ConvertToDayFullMonthYearString();

        protected string GenerateRibbonImage(string text, string color)
        {
            // A null text or colour yields no image instead of calling the generator.
            if (text == null || color == null)
                return null;

            return $"data:image/png;base64,{RibbonImageGenerator.GenerateImageBase64(text, color)}";
        }

        protected string GenerateTransparentRibbonImage(string text, string color)
        {
            if (text == null || color == null)
                return null;

            // For a colour written as #RRGGBB, inserting after the first character turns #FF0000
            // into #60FF0000, which reads as #AARRGGBB with an alpha of hex 60.
            color = color.Insert(1, "60"); // transparent color
            return $"data:image/png;base64,{RibbonImageGenerator.GenerateImageBase64(text, color)}";
        }
    }
}
