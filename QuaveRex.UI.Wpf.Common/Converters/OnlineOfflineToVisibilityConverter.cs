using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace QuaveRex.UI.Wpf.Common.Converters
{
    public class OnlineOfflineToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // We are assuming the binding is to something that returns a bool.
            bool boolValue = (bool)value;

            if (IsVisibilityInverted(parameter))
                boolValue = !boolValue;

            return boolValue ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // We are assuming the binding is a TwoWay binding and
            //  that the target is a Visibility (enum value).
            bool boolValue = (Visibility)value != Visibility.Visible;

            if (IsVisibilityInverted(parameter))
                boolValue = !boolValue;

            return boolValue;
        }

        private static Visibility GetVisibilityMode(object parameter)
        {
            // Defaults to visible, which could be specified explicitely or
            //  if an explicit value or a valid converter parameter is not specified.
            var visibilityMode = Visibility.Visible;

            if (parameter != null)
            {
                if (parameter is Visibility)
                    visibilityMode = (Visibility)parameter;
                else
                {
                    try
                    { visibilityMode = (Visibility)Enum.Parse(typeof(Visibility), parameter.ToString(), true); }
                    catch (FormatException ex)
                    { throw new FormatException("Invalid Visibility specified as the ConverterParameter.  Use Visible or Collapsed.", ex); }
                }
            }

            return visibilityMode;
        }

        private static bool IsVisibilityInverted(object parameter)
        { return GetVisibilityMode(parameter) == Visibility.Collapsed; }
    }
}
