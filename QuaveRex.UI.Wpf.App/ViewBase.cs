/*
 * Extends the common window base with a validation toggle forwarded to its view model, the default
 * messenger, and a navigation hook that passes parameters on to the view model.
 */
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure.Logic.Messages;

namespace QuaveRex.UI.Wpf.App
{
    public abstract class ViewBase : Common.ViewBase
    {
        protected bool IsValidationEnabled
        {
            // Reads as false, and ignores writes, while the window has no view model.
            get => ViewModel?.IsValidationEnabled == true;

            set
            {
                if (ViewModel == null) return;
                ViewModel.IsValidationEnabled = value;
            }
        }

        protected IMessenger Messenger => GalaSoft.MvvmLight.Messaging.Messenger.Default;

        public void OnNavigatedTo(object @params)
        {
            ViewModel?.SetParams(@params);
        }
    }
}
