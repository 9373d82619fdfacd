/*
 * Navigates by view name: the name is mapped to a view type in this assembly, resolved from the
 * container and shown. Page views are raised through NavigationRequested for a host to display,
 * and they become the current page. Window views are shown directly, modally when the parameters
 * ask for it. Either way, the view's OnNavigatedTo receives the parameter carried in
 * NavigationServiceParams.
 */
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.UI.Wpf.App.Views.MainWindow;
using Autofac;
using GalaSoft.MvvmLight.Views;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.App.Navigation
{
    internal class ViewNavigationService : IViewNavigationService
    {
        /// <summary>
        /// The folder and the class share the name: "Settings" maps to
        /// QuaveRex.UI.Wpf.App.Views.Settings.SettingsView.
        /// </summary>
        private const string ViewTypeNameFormat = "QuaveRex.UI.Wpf.App.Views.{0}.{0}View";
        private readonly Assembly _currentAssembly;
        private readonly IComponentContext _context;

        /// <summary>
        /// Starting with an empty handler means Invoke never meets a null delegate when nobody has
        /// subscribed.
        /// </summary>
        public event Action<Page> NavigationRequested = a => { };

        public ViewNavigationService(IComponentContext context)
        {
            _context = context;
            _currentAssembly = GetType().Assembly;
        }

        public string CurrentPageKey => _activeViewName;

        private string _activeViewName;

        public void GoBack()
        {
            throw new NotImplementedException();
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            CreateAndShowView(pageKey, parameter);
        }

        public void NavigateTo(string pageKey)
        {
            CreateAndShowView(pageKey, null);
        }

        protected void CreateAndShowView(string viewName, object @params)
        {
            // The key "default" skips the name format and resolves the main window directly.
            if (viewName == "default")
            {
                ShowView(_context.Resolve<MainWindowView>(), @params, viewName);
            }
            else
            {
                var typeName = string.Format(ViewTypeNameFormat, viewName);
                var viewType = _currentAssembly.GetType(typeName);
                if (viewType == null)
                    throw new InvalidOperationException(viewName + " does not exist.");
                ShowView(_context.Resolve(viewType), @params, viewName);
            }
        }

        protected void ShowView(object view, object @params, string viewName)
        {
            // A parameter that is not a NavigationServiceParams is dropped, and the view then
            // receives null.
            NavigationServiceParams navigationParams = @params as NavigationServiceParams;

            if (view is PageViewBase)
            {
                PageViewBase pageView = (PageViewBase)view;
                // Only page navigation updates CurrentPageKey, while showing a window leaves it
                // unchanged.
                _activeViewName = viewName;
                NavigationRequested.Invoke(pageView);
                pageView.OnNavigatedTo(navigationParams?.Parameter);
            }
            else
            {
                ViewBase windowView = (ViewBase)view;
                windowView.OnNavigatedTo(navigationParams?.Parameter);
                if (navigationParams?.IsModal == true)
                {
                    var currentWindow = System.Windows.Application.Current.MainWindow;
                    // A window cannot own itself, so when the view is already the main window it
                    // is shown without an owner.
                    windowView.Owner = currentWindow != windowView ? currentWindow : null;
                    windowView.ShowDialog();
                }
                else
                {
                    windowView.Show();
                }
            }
        }
    }
}
