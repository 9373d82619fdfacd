/*
 * Reads one property from both objects by reflection and compares the values with the first
 * value's Equals. Two nulls count as equal, and a null against a non-null counts as unequal.
 */
using System.Reflection;

namespace QuaveRex.Common.Extensions
{
    public static class PropertyInfoExtensions
    {
        public static bool IsEqual<T>(this PropertyInfo propertyInfo, T x, T y)
        {
            var xValue = propertyInfo.GetValue(x, null);
            var yValue = propertyInfo.GetValue(y, null);

            if (xValue == null && yValue == null)
            {
                return true;
            }

            if (xValue == null)
            {
                return false;
            }

            return xValue.Equals(yValue);
        }
    }
}
