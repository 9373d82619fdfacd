/*
 * Collects the names of a type's public instance properties that are both readable and writable,
 * except the filtered names, as column lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QuaveRex.DataAccess.Sqlite.Extensions
{
    internal static class TypeExtensions
    {
        public static List<string> GetPublicProperties(this Type type, string[] filteredProperties)
        {
            var propertyNames = type.GetProperties(
                    BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.CanRead && x.CanWrite)
                .Where(x => filteredProperties.All(y => y != x.Name))
                .Select(x => x.Name)
                .ToList();

            // The names come back in the reverse of the order reflection reported them.
            propertyNames.Reverse();

            return propertyNames;
        }
    }
}
