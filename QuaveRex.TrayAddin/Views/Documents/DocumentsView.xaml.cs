namespace QuaveRex.TrayAddin.Views.Documents
{
    public partial class DocumentsView : ViewBase
    {
        public DocumentsView()
        {
            InitializeComponent();
        }
    }
}
