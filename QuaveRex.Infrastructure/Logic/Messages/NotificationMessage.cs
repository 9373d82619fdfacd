/*
 * Settable data object holding a notification's type, title, text and result; IsTransient starts
 * true unless a sender sets it false.
 */
using System;
using QuaveRex.Infrastructure.Common;

namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class NotificationMessage
    {
        public NotificationMessageType Type { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationResult Result { get; set; }

        public bool IsTransient { get; set; } = true;
    }
}
