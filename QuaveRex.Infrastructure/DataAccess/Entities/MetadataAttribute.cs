using System;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MetadataAttribute : Attribute
    {
    }
}
