/*
 * Runs the startup sequence. Creation must come first so the file exists with its password before
 * migration opens it.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.Infrastructure.FileAccess;

    public class SqliteInitializer
    {
        private readonly IFileManager _fileManager;

        public SqliteInitializer(IFileManager fileManager)
        {
            _fileManager = fileManager;
        }

        public void Initialize()
        {
            new SqliteCreator().Create(_fileManager);
            new SqliteMigrator().Migrate(_fileManager);
        }
    }
}
