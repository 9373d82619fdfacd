namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public class TextSearchResult
    {
        public string Id { get; }

        public string Before { get; }

        public string Text { get; }

        public string After { get; }

        public TextSearchResult(string id, string before, string text, string after)
        {
            Id = id;
            Before = before;
            Text = text;
            After = after;
        }
    }
}
