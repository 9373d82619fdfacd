/*
 * Export settings contract: font size and family, plus toggles for including metrics and
 * footnotes. Each toggle is paired with a read-only flag for whether it is supported. The contract
 * also has an export-enabled flag and a print-preview switch.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface IExportSettingsViewModel : IViewModelBase
    {
        byte FontSize { get; set; }

        Enums.FontFamily FontFamily { get; set; }

        bool AreMetricsIncluded { get; set; }

        bool AreMetricsSupported { get; }

        bool AreFootnotesIncluded { get; set; }

        bool AreFootnotesSupported { get; }
        
        bool IsExportEnabled { get; }

        bool IsInPrintPreviewMode { get; set; }
    }
}
