using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ActHistoryDto
    {
        public List<string> ActHistory { get; set; }
    }
}
