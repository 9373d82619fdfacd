using System;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class EffectiveDateAnnotatedDto
    {
        public bool MainDate { get; set; }

        public DateTime Date { get; set; }
    }
}
