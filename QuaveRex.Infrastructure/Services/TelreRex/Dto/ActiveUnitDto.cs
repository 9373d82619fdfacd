namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ActiveUnitDto
    {
        public string Name { get; set; }

        public string Id { get; set; }
    }
}
