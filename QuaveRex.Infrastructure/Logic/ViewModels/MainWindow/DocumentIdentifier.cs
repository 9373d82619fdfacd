namespace QuaveRex.Infrastructure.Logic.ViewModels.MainWindow
{
    public class DocumentIdentifier
    {
        public long Nro { get; set; }

        public long Version { get; set; }
    }
}
