namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class TitleMonographTreeDto
    {
        public string Tree { get; set; }
    }
}
