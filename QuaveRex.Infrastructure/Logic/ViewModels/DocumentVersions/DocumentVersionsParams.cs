namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public class DocumentVersionsParams
    {
        public long Nro { get; }

        public long Version { get; }

        public DocumentVersionsParams(long nro, long version)
        {
            Nro = nro;
            Version = version;
        }
    }
}
