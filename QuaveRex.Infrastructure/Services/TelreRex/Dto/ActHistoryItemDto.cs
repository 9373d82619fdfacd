namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class ActHistoryItemDto
    {
        public EventInfoDto EventInfo { get; set; }

        public ActiveSideDto ActiveSide { get; set; }
    }
}
