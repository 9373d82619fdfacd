using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IThesisRepository : IRepository<Thesis>
    {
        IList<Thesis> GetAllByDocumentId(long documentId);
        void DeleteAllByDocumentId(long documentId);
        void DeleteByDocumentNro(long nro);
    }
}
