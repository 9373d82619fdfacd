namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class CommentaryRefDto
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public string Label { get; set; }
    }
}
