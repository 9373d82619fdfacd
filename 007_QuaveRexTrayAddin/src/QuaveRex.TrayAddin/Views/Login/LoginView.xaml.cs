namespace QuaveRex.TrayAddin.Views.Login
{
    public partial class LoginView : ViewBase
    {
        public LoginView()
        {
            InitializeComponent();

            Loaded += (sender, args) =>
            {
                IsValidationEnabled = true;
            };
        }
    }
}
