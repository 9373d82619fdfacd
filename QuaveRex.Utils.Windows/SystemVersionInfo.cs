/*
 * Returns "Windows NT " followed by the Version from WMI's Win32_OperatingSystem, cached in a
 * static field after the first lookup that finds a row.
 */
using System;
using System.Management;

namespace QuaveRex.Utils.Windows
{
    public static class SystemVersionInfo
    {
        private static string _osVersion = null;

        public static string GetOSVersion()
        {
            // The cache is not synchronized, so concurrent first calls may each run the query.
            if (_osVersion != null)
                return _osVersion;

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                using var information = searcher.Get();
                if (information != null)
                {
                    // If the query returns several rows the last one wins. If it returns none, the
                    // result is null and the next call queries again.
                    foreach (ManagementObject operatingSystem in information)
                    {
                        using (operatingSystem)
                        {
                            _osVersion = $"Windows NT {operatingSystem["Version"].ToString()}";
                        }
                    }
                }
            }

            return _osVersion;

        }
    }
}
