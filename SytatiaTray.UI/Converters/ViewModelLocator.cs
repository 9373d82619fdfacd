/*
 * Converts a view model class name, passed as the converter parameter, into a view model instance,
 * and ignores the bound value. At run time the type comes from the entry assembly and is resolved
 * through the IoC container. In the designer a Design sub-namespace is used instead, and the type
 * is built with its parameterless constructor.
 */
using Autofac;
using GalaSoft.MvvmLight;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace SytatiaTray.UI.Converters
{
    internal class ViewModelLocator : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                return ResolveViewModel(parameter as string);
            }
            return ResolveViewModelForDesigner(parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object ResolveViewModel(string viewModelName)
        {
            Type viewModelType = GetViewModelType(viewModelName, false);
            return IoC.Container.Resolve(viewModelType);
        }

        private object ResolveViewModelForDesigner(string viewModelName)
        {
            Type viewModelType = GetViewModelType(viewModelName, true);
            if (viewModelType != null)
            {
                return Activator.CreateInstance(viewModelType);
            }
            return null;
        }

        private Type GetViewModelType(string viewModelName, bool isDesign)
        {
            // For parameter "MainViewModel" this looks up SytatiaTray.UI.ViewModels.MainViewModel,
            // or SytatiaTray.UI.ViewModels.Design.MainViewModel in design mode.
            return Assembly.GetEntryAssembly().GetType($"SytatiaTray.UI.ViewModels.{(isDesign ? "Design." : string.Empty)}" + viewModelName);
        }
    }
}
