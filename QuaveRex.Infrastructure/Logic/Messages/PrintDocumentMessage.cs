/*
 * Carries only a settable document title, which stays null until assigned.
 */
namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class PrintDocumentMessage
    {
        public string DocumentTitle { get; set; }
    }
}
