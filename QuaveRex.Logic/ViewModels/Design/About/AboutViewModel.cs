/*
 * Placeholder IAboutViewModel with a fixed sample version, null commands and empty lifecycle
 * methods. OnFinish always returns true, and the Finished event is never raised.
 */
using System;
using QuaveRex.Infrastructure.Logic.ViewModels.About;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels.Design.About
{
    public class AboutViewModel : IAboutViewModel
    {
        public AboutViewModel()
        {
            Version = "1.0.4231";
        }

        public string Version { get; set; }
        public ICommand OpenWebsiteCommand { get; }
        public ICommand OpenEmailCommand { get; }

        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }
        public event Action Finished;
        public bool OnFinish()
        {
            return true;
        }

        public void Initialize()
        {
        }

        public void SetParams(object @params)
        {
        }
    }
}
