/*
 * Possible outcomes of a notification: none, positive, negative or cancelled.
 */
namespace QuaveRex.Infrastructure.Logic.Messages
{
    public enum NotificationResult
    {
        None,
        Positive,
        Negative,
        Cancel
    }
}
