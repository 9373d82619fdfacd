/*
 * Compares two Document instances on only the public instance properties marked with
 * MetadataAttribute. That property list is found by reflection once, in the static constructor,
 * and reused for each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Common.Extensions
{
    public static class DocumentExtensions
    {
        private static readonly List<PropertyInfo> Properties;

        static DocumentExtensions()
        {
            Properties = typeof(Document).GetMetadata();
        }

        public static bool HasEqualMetadata(this Document x, Document y)
        {
            return Properties.All(p => p.IsEqual(x, y));
        }
    }
}
