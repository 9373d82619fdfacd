/*
 * View settings contract: font size, font family and contrast, with commands that step the font
 * size up and down.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface IViewSettingsViewModel : IViewModelBase
    {
        byte FontSize { get; set; }

        Enums.FontFamily FontFamily { get; set; }

        Enums.Contrast Contrast { get; set; }

        ICommand IncreaseFontSizeCommand { get; }

        ICommand DecreaseFontSizeCommand { get; }
    }
}
