/*
 * Creates NLog-backed loggers. On construction it registers a globalPath configuration variable,
 * so that log layouts can place files under a per-user application data folder.
 */
using NLog;
using NLog.Config;
using NLog.Layouts;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SytatiaTray.UI.Logger
{
    public class NLogLoggerFactory : ILoggerFactory
    {
        private const string GlobalPathKey = "globalPath";

        public NLogLoggerFactory()
        {
            // The check keeps any existing value, so a second factory or a value set in
            // configuration is not overwritten.
            if (!LogManager.Configuration.Variables.ContainsKey(GlobalPathKey))
            {
                string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                // LocalApplicationData, followed by the executing assembly's company and product
                // names taken from its file version info.
                string globalPath = Path.Combine(localApplicationData, versionInfo.CompanyName, versionInfo.ProductName);
                LogManager.Configuration.Variables.Add(GlobalPathKey, new SimpleLayout(globalPath));
            }
        }

        public ILogger Create(Type type)
        {
            return new NLogLogger(type);
        }
    }
}
