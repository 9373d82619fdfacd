namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class UserFolderDto
    {
        public long Nro { get; set; }

        public string VersionDate { get; set; }

        public string Date { get; set; }

        public string FolderName { get; set; }
    }
}
