namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum QaValidity
    {
        Actual,
        Archive,
        Waiting
    }
}
