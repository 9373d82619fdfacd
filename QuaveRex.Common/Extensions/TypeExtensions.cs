/*
 * Reflection helpers for finding attribute-marked properties and class-level attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Common.Extensions
{
    public static class TypeExtensions
    {
        public static List<PropertyInfo> GetMetadata(this Type type)
        {
            // Passes inherit false, so only attributes declared directly on each public instance
            // property count.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.GetCustomAttributes(typeof(MetadataAttribute), false).Length > 0)
                .ToList();
        }

        public static bool HasClassAttribute<TAttribute>(this Type type) where TAttribute : Attribute
        {
            // Passes inherit true, so an attribute on a base class also counts.
            return type.GetCustomAttributes(typeof(TAttribute), true).Length > 0;
        }
    }
}
