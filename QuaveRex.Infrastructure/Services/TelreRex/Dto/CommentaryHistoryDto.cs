using System;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class CommentaryHistoryDto
    {
        public long Version { get; set; }

        public DateTime EffectiveDate { get; set; }

        public DateTime? ExpirationDate { get; set; }
    }
}
