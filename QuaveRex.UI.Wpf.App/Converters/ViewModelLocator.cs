/*
 * Resolves a view model from the type name passed as the converter parameter and ignores the bound
 * value. At run time the type is looked up first in the view-model assembly and then under the
 * ViewModels namespace of the assembly holding Logic.IoC, and it is resolved from the container.
 * In the designer the same lookups use a Design sub-namespace, and the type is created with its
 * parameterless constructor.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Autofac;
using GalaSoft.MvvmLight;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.UI.Wpf.App.Converters
{
    internal class ViewModelLocator : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ViewModelBase.IsInDesignModeStatic)
                return ResolveViewModelForDesigner(parameter as string);

            return ResolveViewModel(parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private object ResolveViewModel(string viewModelName)
        {
            var type = GetViewModelType(viewModelName, false) ?? GetSharedViewModelType(viewModelName, false);
            return IoC.Container.Resolve(type);
        }

        private object ResolveViewModelForDesigner(string viewModelName)
        {
            var type = GetViewModelType(viewModelName, true) ?? GetSharedViewModelType(viewModelName, true);
            // In the designer a missing design type yields null instead of an attempt to construct
            // it.
            if (type == null)
                return null;
            return Activator.CreateInstance(type);
        }

        private Type GetViewModelType(string viewModelName, bool isDesign)
        {
            var viewModelIoC = typeof(Logic.ViewModels.IoC);
            return GetViewModelTypeFromAssembly(viewModelIoC.Assembly, viewModelName, isDesign);
        }

        private Type GetSharedViewModelType(string viewModelName, bool isDesign)
        {
            var viewModelIoC = typeof(Logic.IoC);
            // This lookup builds the name from the namespace of Logic.IoC rather than an assembly
            // name: with namespace N and parameter "Foo", the design lookup asks for
            // "N.ViewModels.Design.Foo".
            return viewModelIoC.Assembly.GetType(viewModelIoC.Namespace + ".ViewModels." + (isDesign ? "Design." : string.Empty) + viewModelName);
        }

        private Type GetViewModelTypeFromAssembly(System.Reflection.Assembly assembly, string viewModelName, bool isDesign)
        {
            // Only types whose namespace begins with the assembly name are found: an assembly
            // named A and parameter "Foo" give "A.Foo", or "A.Design.Foo" in the designer.
            return assembly.GetType(assembly.GetName().Name + "." + (isDesign ? "Design." : string.Empty) + viewModelName);
        }
    }
}
