namespace QuaveRex.Infrastructure.Logger
{
    /// <summary>
    /// Debug, Info and Warn take a message that may be a composite format string with arguments.
    /// Error and Fatal take an exception and no format arguments. Fatal is documented as a signal
    /// that the application must shut down, so callers should not carry on after it.
    /// </summary>
    public interface ILogger 
    {
        /// <summary>
        /// Logs a message with the Debug level.
        /// </summary>
        /// <param name="message">Plain message or composite format string.</param>
        /// <param name="args">Composite format strings arguments.</param>
        void Debug(string message, params object[] args);

        /// <summary>
        /// Logs a message with the Info level.
        /// </summary>
        /// <param name="message">Plain message or composite format string.</param>
        /// <param name="args">Composite format strings arguments.</param>
        void Info(string message, params object[] args);

        /// <summary>
        /// Logs a message with the Warn level.
        /// </summary>
        /// <param name="message">Plain message or composite format string.</param>
        /// <param name="args">Composite format strings arguments.</param>
        void Warn(string message, params object[] args);

        /// <summary>
        /// Logs an exception with the Error level.
        /// </summary>
        /// <param name="exception">Exception to log.</param>
        void Error(System.Exception exception);

        /// <summary>
        /// Logs an exception with the Error level and specified message.
        /// </summary>
        /// <param name="exception">Exception to log.</param>
        /// <param name="message">Message to add before the exception.</param>
        void Error(System.Exception exception, string message);

        /// <summary>
        /// Logs an exception with the Fatal level. When this method is invoked, application should be immediately shut down.
        /// </summary>
        /// <param name="exception">Exception to log.</param>
        void Fatal(System.Exception exception);
    }
}
