/*
 * Code-behind for the login view. Validation is switched on once the view loads. Each password
 * change copies the password box's text into the view model when that view model is an
 * ILoginViewModel.
 */
using System.Windows;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;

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

        private void PasswordInput_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (ViewModel is ILoginViewModel loginViewModel)
            {
                loginViewModel.Password = PasswordInput.Password;
            }
        }
    }
}
