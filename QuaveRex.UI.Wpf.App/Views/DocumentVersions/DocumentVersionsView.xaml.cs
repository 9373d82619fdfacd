namespace QuaveRex.UI.Wpf.App.Views.DocumentVersions
{
    public partial class DocumentVersionsView : ViewBase
    {
        public DocumentVersionsView()
        {
            InitializeComponent();
        }
    }
}
