/*
 * Lets the user change the displayed document's font size, font family and contrast. SetParams
 * supplies the style transformer. Initialize reads the current values from it and from user
 * settings, writing the backing fields directly so the setters' side effects do not run. After
 * that, each property setter saves the choice to user settings, copies it onto the transformer and
 * calls Transform to restyle the document.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Linq;
using System.Windows.Input;

using FontFamily = QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums.FontFamily;
using Contrast = QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums.Contrast;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    internal class ViewSettingsViewModel : ViewModelBase, IViewSettingsViewModel
    {
        private readonly IUserSettingsManager _userSettingsManager;

        private IStyleTransformer _styleTransformer;

        private byte _fontSize;
        private FontFamily _fontFamily;
        private Contrast _contrast;

        public ViewSettingsViewModel(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory, IUserSettingsManager userSettingsManager)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _userSettingsManager = userSettingsManager;

            // The size buttons are disabled at the largest and smallest entries of
            // Consts.PossibleFontSizes.
            IncreaseFontSizeCommand = new RelayCommand(IncreaseFontSize, () => FontSize != Consts.PossibleFontSizes.Max());
            DecreaseFontSizeCommand = new RelayCommand(DecreaseFontSize, () => FontSize != Consts.PossibleFontSizes.Min());
        }

        public byte FontSize
        {
            get => _fontSize;
            set
            {
                // Every assignment, including those made by the size commands, saves the setting
                // and restyles the document.
                SetPropertyValue(ref _fontSize, value);
                UpdateDocumentFontSize();
            }
        }

        public FontFamily FontFamily
        {
            get => _fontFamily;
            set
            {
                SetPropertyValue(ref _fontFamily, value);
                UpdateDocumentFontFamily();
            }
        }

        public Contrast Contrast
        {
            get => _contrast;
            set
            {
                SetPropertyValue(ref _contrast, value);
                UpdateDocumentContrast();
            }
        }

        public ICommand IncreaseFontSizeCommand { get; }
        public ICommand DecreaseFontSizeCommand { get; }

        public override void SetParams(object @params)
        {
            if (!(@params is ViewSettingsParams viewSettingsParams))
                throw new InvalidOperationException("Invalid params type.");

            _styleTransformer = viewSettingsParams.StyleTransformer
                ?? throw new ArgumentNullException(nameof(viewSettingsParams.StyleTransformer));
        }

        public override void Initialize()
        {
            // Spaces are removed before parsing, so a family named "Foo Bar" must match an enum
            // member FooBar; Enum.Parse throws on a name with no matching member.
            var currentFontFamily = (FontFamily)Enum.Parse(typeof(FontFamily), _styleTransformer.FontFamily.Replace(" ", string.Empty));
            // Contrast is stored in user settings as an int and cast back to the enum here.
            var currentContrast = (Contrast)_userSettingsManager.Get<int>(SettingKey.User.Contrast);

            SetPropertyValue(ref _fontSize, _styleTransformer.FontSize);
            SetPropertyValue(ref _fontFamily, currentFontFamily);
            SetPropertyValue(ref _contrast, currentContrast);
        }

        private void IncreaseFontSize()
        {
            // If the current size is not in the list, IndexOf returns -1, so increasing jumps to
            // the first, smallest size while decreasing does nothing.
            var fontSizeIndex = Consts.PossibleFontSizes.IndexOf(FontSize);

            if (fontSizeIndex < Consts.PossibleFontSizes.Count - 1)
            {
                FontSize = Consts.PossibleFontSizes[fontSizeIndex + 1];
                UpdateDocumentFontSize();
            }
        }

        private void DecreaseFontSize()
        {
            var fontSizeIndex = Consts.PossibleFontSizes.IndexOf(FontSize);

            if (fontSizeIndex > 0)
            {
                FontSize = Consts.PossibleFontSizes[fontSizeIndex - 1];
                UpdateDocumentFontSize();
            }
        }

        private void UpdateDocumentFontSize()
        {
            // Both the preferred and the default size keys receive the same value.
            _userSettingsManager.Set(SettingKey.User.UserPreferredFontSize, FontSize);
            _userSettingsManager.Set(SettingKey.User.UserDefaultFontSize, FontSize);

            _styleTransformer.FontSize = FontSize;

            _styleTransformer.Transform();
        }

        private void UpdateDocumentFontFamily()
        {
            _userSettingsManager.Set(SettingKey.User.UserPreferredFontFamilyId, (int)FontFamily);
            _userSettingsManager.Set(SettingKey.User.UserDefaultFontFamilyId, (int)FontFamily);

            // The transformer receives the enum's description text, while Initialize parses names
            // with their spaces removed.
            _styleTransformer.FontFamily = FontFamily.GetDescription();

            _styleTransformer.Transform();
        }

        private void UpdateDocumentContrast()
        {
            _userSettingsManager.Set(SettingKey.User.Contrast, (int)Contrast);

            // The chosen contrast reaches the document as a font colour taken from the enum's
            // description.
            _styleTransformer.FontColor = Contrast.GetDescription();

            _styleTransformer.Transform();
        }
    }
}
