/*
 * Base for navigated user controls that ties a view model's lifecycle to the control. The view
 * model is taken from DataContext. Initialize runs once the control is loaded and visible, and
 * OnFinish runs when the DataContext changes or the control unloads, with _isInitialized keeping
 * the two paired. Unloading also closes every open window of the common WPF ViewBase type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuaveRex.Infrastructure.Logic.ViewModels;
using GalaSoft.MvvmLight;

namespace QuaveRex.TrayAddin.Views
{
    public abstract class ViewBase : UserControl
    {
        private const string GlobalResourcesUri = "pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Resources.xaml";

        protected IViewModelBase ViewModel;

        /// <summary>
        /// Set after Initialize and cleared before OnFinish, so neither call repeats for the same
        /// view model.
        /// </summary>
        private bool _isInitialized = false;

        protected bool IsValidationEnabled
        {
            get => ViewModel?.IsValidationEnabled == true;
            set
            {
                if (ViewModel == null)
                {
                    return;
                }

                ViewModel.IsValidationEnabled = value;
            }
        }

        public void OnNavigatedTo(object @params)
        {
            ViewModel?.SetParams(@params);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            ViewModel = DataContext as IViewModelBase;

            DataContextChanged += (sender, args) =>
            {
                // The previous view model is finished before the new one is read; the new one is
                // initialized only if the control is already visible.
                FinalizeViewModel();
                ViewModel = DataContext as IViewModelBase;
                InitializeViewModel();
            };

            Unloaded += (sender, args) =>
            {
                FinalizeViewModel();
                CloseAllWindows();
            };

            Loaded += (sender, args) =>
            {
                InitializeViewModel();
            };
        }

        protected ViewBase()
        {
            var design = ViewModelBase.IsInDesignModeStatic;
        }

        private void InitializeViewModel()
        {
            if (_isInitialized || ViewModel == null || !IsVisible)
            {
                return;
            }

            ViewModel.Initialize();
            _isInitialized = true;
        }

        private void FinalizeViewModel()
        {
            // A view model that already reports itself finished does not get OnFinish again.
            if (!_isInitialized || ViewModel?.IsFinished == true)
            {
                return;
            }

            _isInitialized = false;
            ViewModel?.OnFinish();
        }

        private void CloseAllWindows()
        {
            Application.Current.Windows.OfType<QuaveRex.UI.Wpf.Common.ViewBase>().ToList().ForEach(w => w.Close());
        }
    }
}
