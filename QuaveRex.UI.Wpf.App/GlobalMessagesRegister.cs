/*
 * Subscribes to app-wide messenger messages and acts on the application object. A close message
 * shuts the application down, and a focus message restores and activates the main window. Nothing
 * is handled until Register is called, and the subscriptions use this instance as recipient.
 */
using QuaveRex.Infrastructure.Logic.Messages;
using GalaSoft.MvvmLight.Messaging;
using System.Linq;
using System.Windows;

namespace QuaveRex.UI.Wpf.App
{
    internal class GlobalMessagesRegister
    {
        private readonly App _recipient;

        public GlobalMessagesRegister(App recipient)
        {
            _recipient = recipient;
        }

        public void Register()
        {
            Messenger.Default.Register<CloseApplicationMessage>(this, CloseApplicationMessageHandler);
            Messenger.Default.Register<FocusApplicationMessage>(this, FocusApplicationHandler);
        }

        private void CloseApplicationMessageHandler(CloseApplicationMessage message)
        {
            _recipient.Shutdown();
        }

        private void FocusApplicationHandler(FocusApplicationMessage message)
        {
            // SingleOrDefault throws if more than one main window is open. When none is open, the
            // message is ignored.
            Window window = _recipient.Windows.Cast<Window>().SingleOrDefault(x => x is Views.MainWindow.MainWindowView);
            if (window != null)
            {
                // A minimized window is restored to normal first so that activating it makes it
                // visible.
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
                window.Activate();
            }
        }
    }
}
