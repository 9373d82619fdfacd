/*
 * Creates units of work on the shared file manager: Create for writable work that must be
 * committed, CreateReadOnly for work without a transaction. Nested units join the thread's outer
 * unit.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.DataAccess;
    using QuaveRex.Infrastructure.FileAccess;

    public class SqliteUnitOfWorkFactory : IUnitOfWorkFactory
    {
        private readonly IFileManager _fileManager;

        public SqliteUnitOfWorkFactory(IFileManager fileManager)
        {
            _fileManager = fileManager;
        }

        public IUnitOfWork Create()
        {
            return new SqliteUnitOfWork(_fileManager, false);
        }

        public IUnitOfWork CreateReadOnly()
        {
            return new SqliteUnitOfWork(_fileManager, true);
        }
    }
}
