namespace QuaveRex.UI.Wpf.App.Views.Settings
{
    public partial class SettingsView : ViewBase
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
