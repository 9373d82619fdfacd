namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum ActValidity
    {
        Any,
        Lapsed,
        NotInForce,
        NotRepresenting,
        NotToEvaluate,
        Validity
    }
}
