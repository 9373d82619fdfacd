using System;

namespace SytatiaTray.UI.Logger
{
    public interface ILogger
    {
        void Info(string message);

        void Error(Exception exception, string message);
    }
}
