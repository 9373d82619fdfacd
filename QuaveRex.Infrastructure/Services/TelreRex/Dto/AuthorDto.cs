namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class AuthorDto
    {
        public string Name { get; set; }

        public string GenitiveForm { get; set; }
    }
}
