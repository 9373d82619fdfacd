using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface ITableOfContentsRepository : IRepository<TableOfContents>
    {
        TableOfContents GetByChecksum(string checksum);
        TableOfContents GetByDocumentNro(long nro);
        TableOfContents GetByDocumentNroAndVersion(long nro, long version);
        void DeleteByDocumentNro(long nro);
    }
}
