namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class LocalNotificationMessage : NotificationMessage
    {
    }
}
