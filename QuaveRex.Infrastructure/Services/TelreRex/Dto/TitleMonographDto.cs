namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class TitleMonographDto
    {
        public TitleMonographTreeDto TitleMonograph { get; set; }
    }
}
