/*
 * Creates a logger tied to the type that writes through it.
 */
using System;

namespace SytatiaTray.UI.Logger
{
    public interface ILoggerFactory
    {
        ILogger Create(Type type);
    }
}
