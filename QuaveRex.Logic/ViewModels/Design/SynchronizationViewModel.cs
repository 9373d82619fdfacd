/*
 * Placeholder ISynchronizationViewModel that starts in the in-progress state with a null State and
 * command. Its lifecycle methods are empty, OnFinish always returns true, and every property has a
 * public setter so callers can change them.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using System;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels.Design
{
    public class SynchronizationViewModel : ISynchronizationViewModel
    {
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; set; }
        public event Action Finished;
        public void SetParams(object @params)
        {
        }

        public void Initialize()
        {
        }

        public bool OnFinish()
        {
            return true;
        }

        public bool IsInProgress { get; set; }
        public string State { get; set; }
        public ICommand SynchronizeCommand { get; set; }

        public SynchronizationViewModel()
        {
            IsInProgress = true;
        }
    }
}
