/*
 * Extends the MVVM Light navigation service with an event that carries a Page.
 */
using GalaSoft.MvvmLight.Views;
using System;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.App.Navigation
{
    public interface IViewNavigationService : INavigationService
    {
        event Action<Page> NavigationRequested;
    }
}
