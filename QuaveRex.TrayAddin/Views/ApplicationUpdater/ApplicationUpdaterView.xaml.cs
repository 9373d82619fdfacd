/*
 * While open, the window answers LocalNotificationMessage messages from the default messenger with
 * modal message boxes owned by this window. A question gets a Yes/No box, and the answer is
 * written back into the message's Result. An error gets an OK box. Other message types are
 * ignored. Closing the window removes every registration it holds.
 */
using System;
using QuaveRex.Infrastructure.Logic.Messages;
using GalaSoft.MvvmLight.Messaging;

namespace QuaveRex.TrayAddin.Views.ApplicationUpdater
{
    public partial class ApplicationUpdaterView
    {
        public ApplicationUpdaterView()
        {
            InitializeComponent();

            Closing += (sender, args) =>
            {
                Messenger.Default.Unregister(this);
            };

            RegisterNotificationQuestion();
        }

        private void RegisterNotificationQuestion()
        {
            Messenger.Default.Register<LocalNotificationMessage>(this, m =>
            {
                if (m.Type == NotificationMessageType.Question)
                {
                    if (System.Windows.MessageBox.Show(this, m.Message, m.Title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                    {
                        m.Result = NotificationResult.Positive;
                    }
                    else
                    {
                        // Any answer other than Yes is recorded as Negative.
                        m.Result = NotificationResult.Negative;
                    }
                }
                else if (m.Type == NotificationMessageType.Error)
                {
                    System.Windows.MessageBox.Show(this, m.Message, m.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
            });
        }
    }
}
