using System;
using GalaSoft.MvvmLight.CommandWpf;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Export settings section.
    /// </summary>
    internal class ExportSettingsViewModel : ViewModelBase, IExportSettingsViewModel
    {
        #region members

        // Injected dependencies.
        private readonly IUserSettingsManager _userSettingsManager;

        // Specific objects and properties.
        private IDocumentTransformer _documentTransformer;
        private IStyleTransformer _styleTransformer;
        private FontFamily _fontFamily;
        private byte _fontSize;
        private byte _backupFontSize;
        private string _backupFontFamily;
        private bool _areMetricsSupported;
        private bool _areMetricsIncluded;
        private bool _areFootnotesSupported;
        private bool _areFootnotesIncluded;

        private bool _isExportEnabled;

        // Flow properties.
        private bool _isInPreviewMode;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
        public byte FontSize
        {
            get => _fontSize;
            set
            {
                SetPropertyValue(ref _fontSize, value);
                ApplyFontSettings();
            }
        }

        /// <summary>
        /// Gets the font family.
        /// </summary>
        public FontFamily FontFamily
        {
            get => _fontFamily;
            set
            {
                SetPropertyValue(ref _fontFamily, value);
                ApplyFontSettings();
            }
        }

        /// <summary>
        /// Are metrics supported for this document?
        /// </summary>
        public bool AreMetricsSupported
        {
            get => _areMetricsSupported;
            set => SetPropertyValue(ref _areMetricsSupported, value);
        }

        /// <summary>
        /// Determines if document has metrics and they are included.
        /// </summary>
        public bool AreMetricsIncluded
        {
            get => _areMetricsIncluded;
            set
            {
                SetPropertyValue(ref _areMetricsIncluded, value);
                UpdatePreviewMode();
            }
        }

        /// <summary>
        /// Are footnotes supported for this document?
        /// </summary>
        public bool AreFootnotesSupported
        {
            get => _areFootnotesSupported;
            set => SetPropertyValue(ref _areFootnotesSupported, value);
        }

        /// <summary>
        /// Determines if document has footnotes and they are included.
        /// </summary>
        public bool AreFootnotesIncluded
        {
            get => _areFootnotesIncluded;
            set
            {
                SetPropertyValue(ref _areFootnotesIncluded, value);
                UpdatePreviewMode();
            }
        }

        /// <summary>
        /// Enables the document export.
        /// </summary>
        public bool IsExportEnabled
        {
            get => _isExportEnabled;
            private set => SetPropertyValue(ref _isExportEnabled, value);
        }

        /// <summary>
        /// Gets a value indicating whether or not the software is in print preview mode.
        /// </summary>
        public bool IsInPrintPreviewMode
        {
            get => _isInPreviewMode;
            set
            {
                SetPropertyValue(ref _isInPreviewMode, value);
                LoadUserExportSettings();
                UpdatePreviewMode();
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettingsViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">Injected logger factory.</param>
        /// <param name="unitOfWorkFactory">Injected unit of work factory.</param>
        /// <param name="userSettingsManager">Injected user settings manager.</param>
        public ExportSettingsViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IUserSettingsManager userSettingsManager)
            : base(loggerFactory, unitOfWorkFactory) => _userSettingsManager = userSettingsManager;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the params.
        /// </summary>
        /// <param name="params">Parametres.</param>
        public override void SetParams(object @params)
        {
            if (!(@params is ExportSettingsParams exportSettingsParams))
            {
                throw new InvalidOperationException("Invalid params type.");
            }

            if (_styleTransformer == null)
            {
                _styleTransformer = exportSettingsParams.StyleTransformer;
            }

            _documentTransformer = exportSettingsParams.DocumentTransformer;

            IsExportEnabled = exportSettingsParams.DocumentType != DocumentType.AgriculturalTax;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            LoadUserExportSettings();

            AreMetricsSupported = _documentTransformer.HasMetrics;
            AreFootnotesSupported = _documentTransformer.HasFootnotes;
        }

        /// <summary>
        /// Get selected font name.
        /// </summary>
        /// <returns>Selected font family name.</returns>
        private string GetSelectedFontFamilyName()
        {
            return _fontFamily.GetDescription();
        }

        /// <summary>
        /// Update preview mode schema and visibility.
        /// </summary>
        private void UpdatePreviewMode()
        {
            if (_documentTransformer == null || _styleTransformer == null)
            {
                return;
            }

            _documentTransformer.SetPrintPreview(IsInPrintPreviewMode, AreFootnotesIncluded, AreMetricsIncluded);

            if (IsInPrintPreviewMode)
            {
                if (_backupFontSize == 0)
                {
                    _backupFontSize = _styleTransformer.FontSize;
                    _backupFontFamily = _styleTransformer.FontFamily;
                }

                ApplyFontSettings();
            }
            else if (_backupFontSize != 0)
            {
                RestoreFontSettings();

                // Return without applying to let user select another options.
                SetFontSizeWithoutApplying(_backupFontSize);
                _backupFontSize = 0;
            }
        }

        /// <summary>
        /// Applies the font settings from this view to the style transformer.
        /// </summary>
        private void ApplyFontSettings()
        {
            if (!IsInPrintPreviewMode)
            {
                return;
            }

            SaveUserExportSettings();

            _styleTransformer.FontFamily = GetSelectedFontFamilyName();
            _styleTransformer.FontSize = FontSize;
            _styleTransformer.Transform();
        }

        /// <summary>
        /// Applies the stored font settings from the style transformer to this view.
        /// </summary>
        private void RestoreFontSettings()
        {
            _styleTransformer.FontFamily = _backupFontFamily;
            _styleTransformer.FontSize = _backupFontSize;
            _styleTransformer.Transform();
        }

        /// <summary>
        /// Loads and applies user export settings.
        /// </summary>
        private void LoadUserExportSettings()
        {
            SetFontSizeWithoutApplying(_userSettingsManager.Get<byte>(SettingKey.User.ExportFontSize, Consts.DefaultFontSize));
            SetFontFamilyWithoutApplying((FontFamily)_userSettingsManager.Get<int>(SettingKey.User.ExportFontFamily, (int)FontFamily.OpenSans));
            SetAreMetricsIncludedWithoutApplying(_userSettingsManager.Get<bool>(SettingKey.User.ExportAreMetricsIncluded, true));
            SetAreFootnotesIncludedWithoutApplying(_userSettingsManager.Get<bool>(SettingKey.User.ExportAreFootnotesIncluded, true));
        }

        /// <summary>
        /// Saves user export settings.
        /// </summary>
        private void SaveUserExportSettings()
        {
            _userSettingsManager.Set(SettingKey.User.ExportFontSize, FontSize);
            _userSettingsManager.Set(SettingKey.User.ExportFontFamily, (int)FontFamily);
            _userSettingsManager.Set(SettingKey.User.ExportAreMetricsIncluded, AreMetricsIncluded);
            _userSettingsManager.Set(SettingKey.User.ExportAreFootnotesIncluded, AreFootnotesIncluded);
        }


        private void SetFontSizeWithoutApplying(byte fontSize)
        {
            SetPropertyValue(ref _fontSize, fontSize);
        }

        private void SetFontFamilyWithoutApplying(FontFamily fontFamily)
        {
            SetPropertyValue(ref _fontFamily, fontFamily);
        }

        private void SetAreMetricsIncludedWithoutApplying(bool areMetricsIncluded)
        {
            SetPropertyValue(ref _areMetricsIncluded, areMetricsIncluded);
        }

        private void SetAreFootnotesIncludedWithoutApplying(bool areFootnotesIncluded)
        {
            SetPropertyValue(ref _areFootnotesIncluded, areFootnotesIncluded);
        }
        #endregion
    }
}
