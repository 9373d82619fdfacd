// Stand-in for MvvmLight's GalaSoft.MvvmLight.Views.INavigationService (the package is not served here).
namespace GalaSoft.MvvmLight.Views
{
    public interface INavigationService
    {
        string CurrentPageKey { get; }

        void GoBack();

        void NavigateTo(string pageKey);

        void NavigateTo(string pageKey, object parameter);
    }
}
