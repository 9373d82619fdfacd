namespace QuaveRex.Infrastructure.Common
{
    public enum NetworkConnectionMode
    {
        Unspecified,
        Online,
        Offline,
        Switching
    }
}
