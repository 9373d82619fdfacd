namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class FilterDocumentsMessage
    {
        public string FilterPhrase { get; }

        public FilterDocumentsMessage(string filterPhrase)
        {
            FilterPhrase = filterPhrase;
        }
    }
}
