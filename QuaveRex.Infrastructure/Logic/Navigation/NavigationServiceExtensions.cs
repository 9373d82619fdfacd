using System;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.Infrastructure.Logic.Navigation
{
    public static class NavigationServiceExtensions
    {
        private const string DefaultViewKey = "default";

        public static void NavigateToDefaultView(this INavigationService navigationService, NavigationServiceParams parameters = null)
        {
            navigationService.NavigateTo(DefaultViewKey, parameters);
        }

        public static void NavigateToView<TViewModel>(this INavigationService navigationService)
        {
            navigationService.NavigateTo(GetViewKey(typeof(TViewModel)));
        }

        public static void NavigateToView<TViewModel>(this INavigationService navigationService, bool isModal)
        {
            navigationService.NavigateToView(typeof(TViewModel), isModal, null);
        }

        public static void NavigateToView<TViewModel>(this INavigationService navigationService, object parameter)
        {
            navigationService.NavigateToView(typeof(TViewModel), false, parameter);
        }

        public static void NavigateToView<TViewModel>(this INavigationService navigationService, bool isModal, object parameter)
        {
            navigationService.NavigateToView(typeof(TViewModel), isModal, parameter);
        }

        public static void NavigateToView(this INavigationService navigationService, Type viewModelType, object parameter)
        {
            navigationService.NavigateToView(viewModelType, false, parameter);
        }

        public static bool IsCurrentlyActive<TViewModel>(this INavigationService navigationService)
        {
            return navigationService.IsCurrentlyActive(typeof(TViewModel));
        }

        public static bool IsCurrentlyActive(this INavigationService navigationService, Type viewModelType)
        {
            return navigationService.CurrentPageKey == GetViewKey(viewModelType);
        }

        private static void NavigateToView(this INavigationService navigationService, Type viewModelType, bool isModal, object parameter)
        {
            navigationService.NavigateTo(GetViewKey(viewModelType), new NavigationServiceParams { Parameter = parameter, IsModal = isModal });
        }

        private static string GetViewKey(Type viewModelType)
        {
            return Regex.Replace(viewModelType.Name, "^I|ViewModel$", string.Empty);
        }
    }
}
