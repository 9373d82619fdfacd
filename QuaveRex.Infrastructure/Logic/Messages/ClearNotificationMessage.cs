namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class ClearNotificationMessage
    {
    }
}
