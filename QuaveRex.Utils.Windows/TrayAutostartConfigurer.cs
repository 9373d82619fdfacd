/*
 * Manages autostart and launching of a separate tray executable. Its folder is read from the
 * ApplicationFolder value under one of two HKLM keys, the native view first and then WOW6432Node.
 * Autostart is a value named Consts.TrayName in the current user's Run key, pointing at the
 * executable in that folder. Each public method reads the folder again and, when it is missing,
 * logs a warning and returns false or does nothing. Run starts the executable, waits up to 3
 * seconds for it to become input-idle, and then waits up to 3 seconds more for an IPC connection.
 */
using System;
using System.Diagnostics;
using System.IO;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.IPC;
using Microsoft.Win32;

namespace QuaveRex.Utils.Windows
{
    public class TrayAutostartConfigurer : IBackgroundComponentConfigurer
    {
        private static readonly TimeSpan TrayReadyTimeout = TimeSpan.FromSeconds(3);
        private readonly IIpcService _ipcService;
        private readonly ILogger _logger;

        public TrayAutostartConfigurer(IIpcService ipcService, ILoggerFactory loggerFactory)
        {
            _ipcService = ipcService;
            _logger = loggerFactory.Create(GetType());
        }

        public bool IsEnabled()
        {
            string trayLocation = GetTrayLocation();

            if (string.IsNullOrWhiteSpace(trayLocation))
            {
                _logger.Warn("Tray location not found in registry.");
                return false;
            }

            RegistryKey runKey = OpenRunKey();
            // Autostart counts as enabled whenever the value exists; its path is not compared with
            // the current folder.
            bool isStarted = runKey.GetValue(Consts.TrayName) != null;

            runKey.Dispose();

            return isStarted;
        }

        public bool Enable()
        {
            string trayLocation = GetTrayLocation();

            if (string.IsNullOrWhiteSpace(trayLocation))
            {
                _logger.Warn("Tray location not found in registry.");
                return false;
            }

            RegistryKey runKey = OpenRunKey();
            // Overwrites any existing value, so enabling twice is harmless.
            runKey.SetValue(Consts.TrayName, Path.Combine(trayLocation, $"{Consts.TrayName}.exe"));
            runKey.Dispose();

            return true;
        }

        public bool Disable()
        {
            string trayLocation = GetTrayLocation();

            if (string.IsNullOrWhiteSpace(trayLocation))
            {
                _logger.Warn("Tray location not found in registry.");
                return false;
            }

            RegistryKey runKey = OpenRunKey();
            // false means a missing value is not an error.
            runKey.DeleteValue(Consts.TrayName, false);
            runKey.Dispose();

            return true;
        }

        public void Run()
        {
            string trayLocation = GetTrayLocation();

            if (string.IsNullOrWhiteSpace(trayLocation))
            {
                _logger.Warn("Tray location not found in registry.");
                return;
            }

            string trayPath = Path.Combine(trayLocation, $"{Consts.TrayName}.exe");

            if (!File.Exists(trayPath))
            {
                _logger.Warn($"Tray not found at {trayPath}.");
                return;
            }

            try
            {
                using (Process process = Process.Start(trayPath))
                {
                    process.WaitForInputIdle((int) TrayReadyTimeout.TotalMilliseconds);
                    // The result depends on the injected IIpcService. NamedPipeIpcServiceServer
                    // throws NotSupportedException here, and the catch below reports that as a
                    // failed start.
                    _ipcService.WaitForConnection(TrayReadyTimeout);
                }
            }
            catch
            {
                // Every exception from starting or waiting is logged as a warning and not
                // rethrown.
                _logger.Warn($"Tray from {trayPath} couldn't be started.");
            }
        }

        private string GetTrayLocation()
        {
            using (RegistryKey key = OpenTrayKey())
            {
                // A missing key gives null, which the public methods treat like an empty location.
                if (key == null)
                    return null;

                return key.GetValue("ApplicationFolder", null) as string;
            }
        }

        private RegistryKey OpenTrayKey()
        {
            string[] trayKeyLocations =
            {
                @"SOFTWARE\Solritia Dalnovik\Asystent Solritia Dalnovik",
                @"SOFTWARE\Wow6432Node\Solritia Dalnovik\Asystent Solritia Dalnovik"
            };

            // The first key that opens wins.
            foreach (string location in trayKeyLocations)
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(location);

                if (key != null)
                    return key;
            }

            return null;
        }

        private RegistryKey OpenRunKey()
        {
            // CreateSubKey opens the key for writing, or creates it if it does not exist.
            return Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
        }
    }
}
