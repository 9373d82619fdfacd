/*
 * Shuts the WPF application down with exit code 0 when a close-application message arrives on MVVM
 * Light's default messenger. Call Register before such messages can be handled, and call
 * Unregister so the messenger drops this instance.
 */
using QuaveRex.Infrastructure.Logic.Messages;
using GalaSoft.MvvmLight.Messaging;
using Messenger = GalaSoft.MvvmLight.Messaging.Messenger;

namespace QuaveRex.TrayAddin
{
    internal class GlobalMessagesRegister
    {
        public void Register()
        {
            Messenger.Default.Register<CloseApplicationMessage>(this, CloseApplicationMessageHandler);
        }

        public void Unregister()
        {
            Messenger.Default.Unregister(this);
        }

        private void CloseApplicationMessageHandler(CloseApplicationMessage message)
        {
            System.Windows.Application.Current.Shutdown(0);
        }
    }
}
