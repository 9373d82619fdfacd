namespace QuaveRex.Infrastructure.Common
{
    public enum UserContextChangeType
    {
        LoggedIn,
        SignedOut
    }
}
