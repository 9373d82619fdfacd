using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure.Logic.Messages;

namespace QuaveRex.UI.Wpf.Common.Controls
{
    /// <summary>
    /// Shows the notification messages the view models send while the control is loaded; a clear message empties it;
    /// a question is asked in a message box.
    /// </summary>
    public class NotificationBox : UserControl
    {
        private readonly TextBlock _text = new TextBlock { TextWrapping = TextWrapping.Wrap };

        public NotificationBox()
        {
            Content = _text;
            Visibility = Visibility.Collapsed;

            Loaded += (sender, args) =>
            {
                Messenger.Default.Register<NotificationMessage>(this, m =>
                {
                    if (m.Type == NotificationMessageType.Question)
                    {
                        Dispatcher.Invoke(() => Ask(m));
                        return;
                    }

                    Dispatcher.BeginInvoke(new Action(() => Show(m)));
                });
                Messenger.Default.Register<ClearNotificationMessage>(this, m => Dispatcher.BeginInvoke(new Action(Clear)));
            };
            Unloaded += (sender, args) => Messenger.Default.Unregister(this);
        }

        private void Show(NotificationMessage message)
        {
            _text.Text = string.IsNullOrEmpty(message.Title) ? message.Message : message.Title + Environment.NewLine + message.Message;
            Visibility = Visibility.Visible;
        }

        // A question is answered before Send returns: its sender reads Result right after.
        private void Ask(NotificationMessage message)
        {
            var answer = MessageBox.Show(Window.GetWindow(this), message.Message, message.Title, MessageBoxButton.YesNo, MessageBoxImage.Question);
            message.Result = answer == MessageBoxResult.Yes ? NotificationResult.Positive : NotificationResult.Negative;
        }

        private void Clear()
        {
            _text.Text = string.Empty;
            Visibility = Visibility.Collapsed;
        }
    }
}
