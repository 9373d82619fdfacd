namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class RoleDto
    {
        public string ShortName { get; set; }
    }
}
