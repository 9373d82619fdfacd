/*
 * Supplies NLog-backed loggers and, when constructed, replaces NLog's global configuration with
 * one daily-archived file target under the user profile directory. Create wraps each requested
 * type in an NLogLogger, so all loggers share that configuration.
 */
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using NLog;
using QuaveRex.UI.Wpf.Common.Logger;
using NLog.Config;
using NLog.Targets;
using ILogger = QuaveRex.Infrastructure.Logger.ILogger;

namespace QuaveRex.TrayAddin.Logger
{
    internal class NLogLoggerFactory : ILoggerFactory
    {
        public NLogLoggerFactory(IFileManager fileManager)
        {
            LogManager.Configuration = GetConfiguration(fileManager.GetDirectoryPath(FileStorage.UserProfile));
        }

        public ILogger Create(System.Type type)
        {
            return new NLogLogger(type);
        }

        private LoggingConfiguration GetConfiguration(string baseDir)
        {
            var config = new LoggingConfiguration();

            // The active log is Logs/_addinLog.txt. Each day it is archived as
            // addinLog.yyyyMMdd.txt, and only the seven newest archives are kept.
            var fileTarget = new FileTarget
            {
                FileName = baseDir + "/Logs/_addinLog.txt",
                Layout = "${date}, ${level}, ${logger} [${threadid}]: ${message} ${exception:format=ToString}",
                ArchiveEvery = FileArchivePeriod.Day,
                ArchiveFileName = baseDir + "/Logs/addinLog.{#}.txt",
                ArchiveNumbering = ArchiveNumberingMode.Date,
                ArchiveDateFormat = "yyyyMMdd",
                MaxArchiveFiles = 7
            };

            config.AddTarget("fileLog", fileTarget);
            // The pattern matches every logger name, and only entries at Info level or above are
            // written.
            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Info, fileTarget));

            return config;
        }
    }
}
