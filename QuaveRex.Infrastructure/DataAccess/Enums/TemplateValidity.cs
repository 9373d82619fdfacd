namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum TemplateValidity
    {
        Actual,
        Archive,
        Waiting
    }
}
