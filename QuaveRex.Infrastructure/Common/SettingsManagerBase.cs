using System;
using System.Globalization;

namespace QuaveRex.Infrastructure.Common
{
    public abstract class SettingsManagerBase
    {
        protected T ConvertFromString<T>(string value)
        {
            var type = typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, value);
            }

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        protected string ConvertToString<T>(T value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
