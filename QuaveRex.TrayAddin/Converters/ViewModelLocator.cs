/*
 * Turns the view-model name passed as the converter parameter into a view-model instance, for use
 * from XAML bindings. At run time the type is looked up first in this assembly, then in the
 * assembly holding QuaveRex.Logic.IoC, and the result is resolved from TrayAddin.Container. In the
 * designer the Design sub-namespace is searched instead, and the type is created with its
 * parameterless constructor.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using QuaveRex.Logic;
using Autofac;
using GalaSoft.MvvmLight;

namespace QuaveRex.TrayAddin.Converters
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
            throw new NotImplementedException();
        }

        private object ResolveViewModel(string viewModelName)
        {
            var type = GetViewModelType(viewModelName, false) ?? GetSharedViewModelType(viewModelName, false);

            return TrayAddin.Container.Resolve(type);
        }

        private object ResolveViewModelForDesigner(string viewModelName)
        {
            var type = GetViewModelType(viewModelName, true) ?? GetSharedViewModelType(viewModelName, true);

            // In the designer, a name found in neither assembly yields null instead of an error.
            if (type == null)
            {
                return null;
            }

            return Activator.CreateInstance(type);
        }

        private Type GetViewModelType(string viewModelName, bool isDesign)
        {
            return GetViewModelTypeFromAssembly(GetType().Assembly, viewModelName, isDesign);
        }

        private Type GetSharedViewModelType(string viewModelName, bool isDesign)
        {
            return GetViewModelTypeFromAssembly(typeof(QuaveRex.Logic.IoC).Assembly, viewModelName, isDesign);
        }

        private Type GetViewModelTypeFromAssembly(Assembly assembly, string viewModelName, bool isDesign)
        {
            // For name Sample in an assembly named QuaveRex.TrayAddin, the run-time lookup is
            // QuaveRex.TrayAddin.ViewModels.Sample and the design lookup is
            // QuaveRex.TrayAddin.ViewModels.Design.Sample; Assembly.GetType returns null when no
            // such type exists.
            return assembly.GetType(assembly.GetName().Name + ".ViewModels." + (isDesign ? "Design." : string.Empty) + viewModelName);
        }
    }
}
