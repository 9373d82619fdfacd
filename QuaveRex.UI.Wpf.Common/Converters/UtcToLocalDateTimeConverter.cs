using System;
using System.Globalization;
using System.Windows.Data;
using QuaveRex.Infrastructure.Extensions;

namespace QuaveRex.UI.Wpf.Common.Converters
{
    public class UtcToLocalDateTimeConverter : IValueConverter
    {
        private static readonly TimeZoneInfo DefaultTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = value as DateTime?;

            if (value == null)
                return null;

            return date.Value.ConvertFromUtc();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = value as DateTime?;

            if (value == null)
                return null;

            return TimeZoneInfo.ConvertTimeToUtc(date.Value, DefaultTimeZoneInfo);
        }
    }
}
