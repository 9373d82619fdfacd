/*
 * Reads two hardware identifiers through WMI queries: the processor ID of device CPU0 and the
 * serial number of the volume holding the Windows folder. Each returns null when its query matches
 * nothing.
 */
using System;
using System.Management;

namespace QuaveRex.DataAccess.Sqlite.Key
{
    internal static class WmiData
    {
        public static string GetProcessorId()
        {
            using (var mosProcessor = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor WHERE DeviceId = 'CPU0'"))
            using (var processors = mosProcessor.Get())
            {
                // Only the first match is read. Its object is disposed and its value returned, or
                // null if that property is not a string.
                foreach (var managementBaseObject in processors)
                {
                    using var moProcessor = (ManagementObject) managementBaseObject;
                    return moProcessor["ProcessorId"] as string;
                }
            }

            return null;
        }

        public static string GetSystemPartitionVolumeSerialNumber()
        {
            // Takes the drive letter of the Windows folder path, e.g. C:\Windows gives C, queried
            // as DeviceId 'C:'.
            var systemPartition = Environment.GetFolderPath(Environment.SpecialFolder.Windows).Substring(0, 1);

            using (var mosLogicalDisk = new ManagementObjectSearcher("SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE DeviceId = '" + systemPartition + ":'"))
            using (var logicalDisks = mosLogicalDisk.Get())
            {
                foreach (var managementBaseObject in logicalDisks)
                {
                    using var moLogicalDisk = (ManagementObject) managementBaseObject;
                    return moLogicalDisk["VolumeSerialNumber"] as string;
                }
            }

            return null;
        }
    }
}
