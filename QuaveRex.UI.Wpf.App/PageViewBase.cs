/*
 * Base for navigable pages that ties a page's lifetime to the view model found in its DataContext.
 * Loading the page initializes the view model, unloading finishes it unless it has already
 * finished, and navigation passes parameters to it.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.App
{
    public abstract class PageViewBase : Page
    {
        protected IViewModelBase ViewModel;

        public void OnNavigatedTo(object @params)
        {
            ViewModel?.SetParams(@params);
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            // DataContext is read once here, so a later change is not picked up. Without a view
            // model, no load or unload hooks are attached.
            ViewModel = DataContext as IViewModelBase;
            base.OnInitialized(e);

            if (ViewModel == null)
                return;

            Unloaded += (sender, args) =>
            {
                if (ViewModel.IsFinished) return;
                ViewModel.OnFinish();
            };

            Loaded += (sender, args) =>
            {
                ViewModel.Initialize();
            };
        }
    }
}
