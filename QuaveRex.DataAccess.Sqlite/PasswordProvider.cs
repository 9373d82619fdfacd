/*
 * Builds the database password from machine data: on Windows from the processor id and the system
 * partition volume serial, elsewhere from the trimmed machine id file.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.DataAccess.Sqlite.Key;
    using System;
    using System.IO;

    internal class PasswordProvider
    {
        public string Provide()
        {
            return OperatingSystem.IsWindows()
                ? new KeyGenerator().Generate(WmiData.GetProcessorId(), WmiData.GetSystemPartitionVolumeSerialNumber())
                : new KeyGenerator().Generate(File.ReadAllText("/etc/machine-id").Trim());
        }
    }
}
