using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class AuthorWithRolesDto
    {
        public AuthorDto Author { get; set; }

        public List<RoleDto> Roles { get; set; }
    }
}
