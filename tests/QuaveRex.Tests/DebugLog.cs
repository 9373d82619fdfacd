using System;
using System.IO;
using QuaveRex.Infrastructure.Logger;

namespace QuaveRex.Tests
{
    internal class DebugLog : ILoggerFactory, ILogger
    {
        private Type _type; public string P = "";
        public ILogger Create(Type type) => new DebugLog { _type = type, P = P };
        private void W(string l, string m) { lock (typeof(DebugLog)) File.AppendAllText($"/tmp/logic-test-{Environment.ProcessId}.log", $"{DateTime.Now:HH:mm:ss.fff} {P}{l} {_type?.Name}: {m}\n"); }
        public void Debug(string message, params object[] args) => W("D", message + (args.Length > 0 ? " " + string.Join(",", args) : ""));
        public void Info(string message, params object[] args) => W("I", message);
        public void Warn(string message, params object[] args) => W("W", message);
        public void Error(Exception exception) => W("E", exception.ToString());
        public void Error(Exception exception, string message) => W("E", message + " " + exception);
        public void Fatal(Exception exception) => W("F", exception.ToString());
    }
}
