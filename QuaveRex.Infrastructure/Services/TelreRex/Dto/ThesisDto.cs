namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ThesisDto
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public string ObjectValidity { get; set; }
    }
}
