/*
 * Lists the kinds of notification message, including an informational one with an action.
 */
namespace QuaveRex.Infrastructure.Logic.Messages
{
    public enum NotificationMessageType
    {
        Question, Error, Information, Warning, InfoWithAction
    }
}
