/*
 * Declares a marker attribute that can be applied only to classes and carries no data.
 */
using System;

namespace QuaveRex.Logic.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IgnoreNestedInitializationAttribute : Attribute { }
}
