/*
 * Holds export options as plain auto-properties with no logic. The lifecycle members are empty and
 * OnFinish returns false.
 */
using System;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;

namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class ExportSettingsViewModel : IExportSettingsViewModel
    {
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }
        public event Action Finished;

        public void SetParams(object @params)
        {
        }

        public void Initialize()
        {
        }

        public bool OnFinish()
        {
            return false;
        }

        public byte FontSize { get; set; }
        public FontFamily FontFamily { get; set; }
        public bool AreMetricsIncluded { get; set; }
        /// <summary>
        /// AreMetricsSupported, AreFootnotesSupported and IsExportEnabled are getter-only and never
        /// assigned. They read false even when the matching Included flag is set to true.
        /// </summary>
        public bool AreMetricsSupported { get; }
        public bool AreFootnotesIncluded { get; set; }
        public bool AreFootnotesSupported { get; }
        public bool IsExportEnabled { get; }
        public bool IsInPrintPreviewMode { get; set; }
    }
}
