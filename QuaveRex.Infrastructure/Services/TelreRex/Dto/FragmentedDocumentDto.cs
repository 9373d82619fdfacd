namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class FragmentedDocumentDto
    {
        public long FragmentId { get; set; }

        public string Content { get; set; }

        public bool HasContent { get; set; }
    }
}
