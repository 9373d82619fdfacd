namespace QuaveRex.UI.Wpf.App.Views.DocumentBrowser
{
    public partial class DocumentBrowserView : PageViewBase
    {
        public DocumentBrowserView()
        {
            InitializeComponent();
        }
    }
}
