using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class UserFolderResponse
    {
        public string ActualizationIdentifier { get; set; }

        public List<UserFolderDto> Documents { get; set; }
    }
}
