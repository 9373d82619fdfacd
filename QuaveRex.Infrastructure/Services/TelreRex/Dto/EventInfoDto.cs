using System;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class EventInfoDto
    {
        public DateTime EventDate { get; set; }

        public string EventType { get; set; }

        public bool MainEntryIntoForce { get; set; }

        public NameDto EventSubType { get; set; }
    }
}
