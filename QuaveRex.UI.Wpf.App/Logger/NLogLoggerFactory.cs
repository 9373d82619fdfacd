/*
 * Hands out NLog-backed loggers for a given type. On construction it makes sure NLog's
 * configuration has a globalPath variable pointing at the user-profile directory, so that layouts
 * which reference it can resolve.
 */
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using NLog;
using QuaveRex.UI.Wpf.Common.Logger;
using NLog.Layouts;
using System;
using ILogger = QuaveRex.Infrastructure.Logger.ILogger;

namespace QuaveRex.UI.Wpf.App.Logger
{
    public class NLogLoggerFactory : ILoggerFactory
    {
        const string GlobalPathKey = "globalPath";

        public NLogLoggerFactory(IFileManager fileManager)
        {
            // The key check lets more than one factory be constructed, for example one per
            // container, without Add failing on a key that is already present.
            if (!LogManager.Configuration.Variables.ContainsKey(GlobalPathKey))
            {
                string userProfilePath = fileManager.GetDirectoryPath(FileStorage.UserProfile);
                LogManager.Configuration.Variables.Add(GlobalPathKey, new SimpleLayout(userProfilePath));
            }
        }

        public ILogger Create(Type type)
        {
            return new NLogLogger(type);
        }
    }
}
