namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum NonEvaluationDetail
    {
    }
}
