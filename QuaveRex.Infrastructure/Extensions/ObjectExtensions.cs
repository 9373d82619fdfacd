using System.Linq;

namespace QuaveRex.Infrastructure.Extensions
{
    public static class ObjectExtensions
    {
        public static bool In<T>(this T value, params T[] values) => values.Contains(value);

        public static bool NotIn<T>(this T value, params T[] values) => !values.Contains(value);
    }
}
