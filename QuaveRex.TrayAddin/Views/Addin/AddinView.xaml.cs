/*
 * Hosts navigated views. Each control raised by NavigationRequested is placed in ViewHost and
 * receives the navigation parameter, and construction then navigates to the view for
 * ILoginViewModel.
 */
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.TrayAddin.Navigation;

namespace QuaveRex.TrayAddin.Views.Addin
{
    public partial class AddinView
    {
        public AddinView(IViewNavigationService navigationService)
        {
            InitializeComponent();

            navigationService.NavigationRequested += (control, @params) =>
            {
                ViewHost.Child = control;
                control.OnNavigatedTo(@params);
            };

            // The handler is attached first, so this initial navigation already lands in ViewHost.
            navigationService.NavigateToView<ILoginViewModel>();
        }
    }
}
