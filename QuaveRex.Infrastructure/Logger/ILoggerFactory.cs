using System;

namespace QuaveRex.Infrastructure.Logger
{
    /// <summary>
    /// Loggers are requested per type rather than by a name string.
    /// </summary>
    public interface ILoggerFactory
    {
        /// <summary>
        /// Creates a logger for the specified type.
        /// </summary>
        /// <param name="type">Type to create logger for.</param>
        /// <returns>Logger for the specified type.</returns>
        ILogger Create(Type type);
    }
}
