namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.DataAccess.Sqlite.Key;

    internal class PasswordProvider
    {
        public string Provide()
        {
            return new KeyGenerator().Generate(WmiData.GetProcessorId(), WmiData.GetSystemPartitionVolumeSerialNumber());
        }
    }
}
