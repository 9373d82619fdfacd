/*
 * Turns messenger notifications into modal message boxes owned by this view. Question messages get
 * a Yes/No box, and the answer is written back into the message's Result. Error messages get an OK
 * box, and other types are ignored. The registration is made in the constructor.
 */
using System.Windows;
using QuaveRex.Infrastructure.Logic.Messages;

namespace QuaveRex.UI.Wpf.App.Views.ApplicationUpdater
{
    /// <summary>
    /// Interaction logic for ApplicationUpdaterView.xaml
    /// </summary>
    public partial class ApplicationUpdaterView : ViewBase
    {
        public ApplicationUpdaterView()
        {
            InitializeComponent();
            // Unregistering on Closing stops the messenger from calling this handler for a window
            // that is no longer shown.
            Closing += (sender, args) => Messenger.Unregister(this);
            RegisterNotificationQuestion();
        }

        private void RegisterNotificationQuestion()
        {
            Messenger.Register<LocalNotificationMessage>(this, m =>
            {
                if (m.Type == NotificationMessageType.Question)
                {
                    if (MessageBox.Show(this, m.Message, m.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                        MessageBoxResult.Yes)
                    {
                        // The answer travels back on the same message instance, because the
                        // handler itself returns nothing.
                        m.Result = NotificationResult.Positive;
                        return;
                    }
                    
                    m.Result = NotificationResult.Negative;
                }
                else if (m.Type == NotificationMessageType.Error)
                {
                    MessageBox.Show(this, m.Message, m.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }
    }
}
