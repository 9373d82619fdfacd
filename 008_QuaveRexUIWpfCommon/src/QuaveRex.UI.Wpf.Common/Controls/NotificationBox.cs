using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure.Logic.Messages;

namespace QuaveRex.UI.Wpf.Common.Controls
{
    /// <summary>
    /// Shows the notification messages the view models send while the control is loaded; a clear message empties it.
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
                Messenger.Default.Register<NotificationMessage>(this, m => Dispatcher.BeginInvoke(new Action(() => Show(m))));
                Messenger.Default.Register<ClearNotificationMessage>(this, m => Dispatcher.BeginInvoke(new Action(Clear)));
            };
            Unloaded += (sender, args) => Messenger.Default.Unregister(this);
        }

        private void Show(NotificationMessage message)
        {
            _text.Text = string.IsNullOrEmpty(message.Title) ? message.Message : message.Title + Environment.NewLine + message.Message;
            Visibility = Visibility.Visible;
        }

        private void Clear()
        {
            _text.Text = string.Empty;
            Visibility = Visibility.Collapsed;
        }
    }
}
