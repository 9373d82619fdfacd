using System.Windows;
using System.Windows.Controls;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.UI.Wpf.App.Navigation;

namespace QuaveRex.UI.Wpf.App.Views.MainWindow
{
    /// <summary>
    /// The main window ("default" view): hosts the pages the navigation service shows.
    /// </summary>
    public partial class MainWindowView : ViewBase
    {
        private bool _isPageShown;

        public MainWindowView(IViewNavigationService navigationService)
        {
            InitializeComponent();

            Application.Current.MainWindow = this;

            navigationService.NavigationRequested += ShowPage;
            Closed += (sender, args) => navigationService.NavigationRequested -= ShowPage;

            // The documents are shown first, unless the view model has already opened a start-up document.
            Loaded += (sender, args) =>
            {
                if (!_isPageShown)
                {
                    ((IMainWindowViewModel)ViewModel).NavigateToDocumentsCommand.Execute(null);
                }
            };

            // Pages are kept by the view models' states, not by the frame's journal.
            PageHost.Navigated += (sender, args) =>
            {
                while (PageHost.CanGoBack)
                {
                    PageHost.RemoveBackEntry();
                }
            };
        }

        private void ShowPage(Page page)
        {
            _isPageShown = true;
            PageHost.Navigate(page);
            ((IMainWindowViewModel)ViewModel).ActiveChildViewModel = page.DataContext as IViewModelBase;
        }
    }
}
