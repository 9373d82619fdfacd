namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public class MetricsField
    {
        public int Order { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
