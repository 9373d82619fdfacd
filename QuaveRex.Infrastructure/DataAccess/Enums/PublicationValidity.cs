namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum PublicationValidity
    {
        Actual,
        Archive,
        Waiting
    }
}
