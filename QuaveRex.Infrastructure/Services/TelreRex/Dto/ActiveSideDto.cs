using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ActiveSideDto
    {
        public string ActiveActNro { get; set; }

        public string ActiveActSignature { get; set; }

        public List<ActiveUnitDto> ActiveUnits { get; set; }
    }
}
