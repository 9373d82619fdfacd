/*
 * Carries view settings as auto-properties. FontSize starts at 8, while Contrast and FontFamily
 * keep their default values. The increase and decrease commands are never assigned, so they are
 * null and cannot change FontSize. The lifecycle members do nothing and OnFinish returns false.
 */
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;

namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class ViewSettingsViewModel : IViewSettingsViewModel
    {
        public byte FontSize { get; set; } = 8;
        public FontFamily FontFamily { get; set; }
        public Contrast Contrast { get; set; }
        public ICommand IncreaseFontSizeCommand { get; }
        public ICommand DecreaseFontSizeCommand { get; }

        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }

        public event System.Action Finished;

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
    }
}
