using System.Windows;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;

namespace QuaveRex.UI.Wpf.App.Views.Login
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

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ILoginViewModel)ViewModel).Password = PasswordBox.Password;
        }
    }
}
