namespace QuaveRex.Infrastructure.DataAccess
{
    public interface IUnitOfWorkFactory
    {
        IUnitOfWork Create();
        IUnitOfWork CreateReadOnly();
    }
}
