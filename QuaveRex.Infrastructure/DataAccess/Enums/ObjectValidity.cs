namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum ObjectValidity
    {
        Actual,
        Archive,
        NotEvaluated
    }
}
