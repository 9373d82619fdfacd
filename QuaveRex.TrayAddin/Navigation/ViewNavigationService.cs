/*
 * Shows views by key. The key default resolves DocumentsView; any other key is mapped to a view
 * type in this assembly and resolved from the Autofac context. A resolved Window is shown modally.
 * Anything else goes to NavigationRequested subscribers as a ViewBase, together with the inner
 * Parameter of a NavigationServiceParams, and its key becomes CurrentPageKey. Subscribers such as
 * the add-in host view place the control on screen.
 */
using System;
using System.Reflection;
using System.Windows;
using QuaveRex.TrayAddin.Views;
using QuaveRex.TrayAddin.Views.Documents;
using QuaveRex.Infrastructure.Logic.Navigation;
using Autofac;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.TrayAddin.Navigation
{
    public interface IViewNavigationService : INavigationService
    {
        event Action<ViewBase, object> NavigationRequested;
    }

    internal class ViewNavigationService : IViewNavigationService
    {
        /// <summary>
        /// For key Login this gives QuaveRex.TrayAddin.Views.Login.LoginView, so each view must
        /// live in a namespace named after its key.
        /// </summary>
        private const string ViewTypeNameFormat = "QuaveRex.TrayAddin.Views.{0}.{0}View";

        /// <summary>
        /// Starts with an empty handler, so the event is not null even before anyone subscribes.
        /// </summary>
        public event Action<ViewBase, object> NavigationRequested = (d, e) => { };

        private readonly Assembly _currentAssembly;
        private readonly IComponentContext _context;
        private string _activeViewName;

        public string CurrentPageKey => _activeViewName;

        public ViewNavigationService(IComponentContext context)
        {
            _context = context;
            _currentAssembly = GetType().Assembly;
        }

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
            if (viewName == "default")
            {
                var documentsView = _context.Resolve<DocumentsView>();
                ShowView(documentsView, @params, viewName);
                return;
            }

            var viewTypeName = string.Format(ViewTypeNameFormat, viewName);
            var type = _currentAssembly.GetType(viewTypeName);

            if (type == null)
            {
                // A key with no matching view type fails here, before anything is resolved.
                throw new InvalidOperationException(viewName + " does not exist.");
            }

            var view = _context.Resolve(type);
            ShowView(view, @params, viewName);
        }

        protected void ShowView(object view, object @params, string viewName)
        {
            // A modal window blocks here and does not change CurrentPageKey.
            if (view is Window)
            {
                (view as Window).ShowDialog();
            }
            else
            {
                NavigationRequested?.Invoke(view as ViewBase, (@params as NavigationServiceParams)?.Parameter);
                _activeViewName = viewName;
            }
        }
    }
}
