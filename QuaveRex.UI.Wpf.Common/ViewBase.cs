using System;
using System.Windows;
using QuaveRex.Infrastructure.Logic.ViewModels;

namespace QuaveRex.UI.Wpf.Common
{
    /// <summary>
    /// A window bound to its view model: the view model is initialized when the window is loaded,
    /// finished when the window is closed, and the window closes when the view model finishes.
    /// </summary>
    public abstract class ViewBase : Window
    {
        protected IViewModelBase ViewModel;

        protected override void OnInitialized(EventArgs e)
        {
            ViewModel = DataContext as IViewModelBase;
            base.OnInitialized(e);

            if (ViewModel == null)
            {
                return;
            }

            ViewModel.Finished += CloseWhenFinished;

            Loaded += (sender, args) =>
            {
                ViewModel.Initialize();
            };

            Closed += (sender, args) =>
            {
                ViewModel.Finished -= CloseWhenFinished;
                if (!ViewModel.IsFinished)
                {
                    ViewModel.OnFinish();
                }
            };
        }

        private void CloseWhenFinished()
        {
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
