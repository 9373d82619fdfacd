namespace QuaveRex.Infrastructure.Logic.ViewModels.MainWindow
{
    public class MainWindowParams
    {
        public DocumentIdentifier DocumentToOpen { get; }

        public MainWindowParams(DocumentIdentifier documentToOpen)
        {
            DocumentToOpen = documentToOpen;
        }
    }
}
