namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public enum EventType
    {
        Repealed,
        Expired,
        Mortification,
        RetroactiveEffect
    }
}
