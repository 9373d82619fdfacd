using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IDocumentHistoryRepository : IRepository<DocumentHistory>
    {
        DocumentHistory GetByDocumentNro(long documentNro);
        void DeleteByDocumentNro(long nro);
    }
}
