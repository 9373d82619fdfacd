using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Logic.Utils;
using Autofac;
using GalaSoft.MvvmLight;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace QuaveRex.UI.Wpf.Common.Converters
{
    public class ValidityEnumToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Enum valueAsEnum = value as Enum;
            if (valueAsEnum == null)
                return null;

            string hexColor = (ViewModelBase.IsInDesignModeStatic ? new DocumentStatus() as IDocumentStatus : IoC.Container.Resolve<IDocumentStatus>()).BuildStatusHexColor(valueAsEnum, true);
            return (SolidColorBrush)new BrushConverter().ConvertFrom(hexColor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { throw new NotSupportedException(); }
    }
}
