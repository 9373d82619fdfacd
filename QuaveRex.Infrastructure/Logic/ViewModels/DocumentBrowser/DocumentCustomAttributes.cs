namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public static class DocumentCustomAttributes
    {
        public const string DataType = "data-type";
        public const string DataValue = "data-value";
    }
}
