namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class NameDto
    {
        public string Name { get; set; }
    }
}
