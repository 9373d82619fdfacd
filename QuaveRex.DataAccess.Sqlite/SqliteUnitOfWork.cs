/*
 * Gives each thread one shared SQLite context across nested units of work, plus one
 * TransactionScope for writable work. The outermost unit on a thread opens the context and, unless
 * read-only, the scope. Inner units only raise a counter and hand the same context to their
 * repositories. Disposing lowers the counter, and only the outermost dispose completes the scope,
 * if that unit called Commit, and closes the context.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using QuaveRex.DataAccess.Sqlite.Repositories;
    using QuaveRex.Infrastructure.DataAccess;
    using QuaveRex.Infrastructure.DataAccess.Repositories;
    using QuaveRex.Infrastructure.FileAccess;
    using System;
    using System.Transactions;

    internal class SqliteUnitOfWork : IUnitOfWork
    {
        /// <summary>
        /// Thread-static, so units on different threads never share a connection. Units must be
        /// disposed on the thread that created them.
        /// </summary>
        [ThreadStatic]
        private static SqliteContext _context;
        [ThreadStatic]
        private static TransactionScope _transaction;
        [ThreadStatic]
        private static int _unitOfWorksCount;
        private readonly IFileManager _fileManager;
        /// <summary>
        /// Per instance: only the outermost unit's flag is read, so Commit on an inner unit does
        /// not change the outcome.
        /// </summary>
        private bool _isCommitted;

        public IDocumentRepository DocumentRepository { get; }
        public IUserRepository UserRepository { get; }
        public IUserSettingRepository UserSettingRepository { get; }
        public IGlobalSettingRepository GlobalSettingRepository { get; }
        public IHistoryRepository HistoryRepository { get; }
        public IThesisRepository ThesisRepository { get; }
        public ITableOfContentsRepository TableOfContentsRepository { get; }
        public ISessionRepository SessionRepository { get; }
        public IDocumentHistoryRepository DocumentHistoryRepository { get; }
        public IBriefcaseRepository BriefcaseRepository { get; }
        public ISynchronizationStateRepository SynchronizationStateRepository { get; }
        public ITelemetryRepository TelemetryRepository { get; }

        internal SqliteUnitOfWork(IFileManager fileManager, bool isReadOnly)
        {
            _fileManager = fileManager;

            ConfigureContextAndTransaction(isReadOnly);

            DocumentRepository = new DocumentRepository(_context);
            UserRepository = new UserRepository(_context);
            UserSettingRepository = new UserSettingRepository(_context);
            GlobalSettingRepository = new GlobalSettingRepository(_context);
            HistoryRepository = new HistoryRepository(_context);
            ThesisRepository = new ThesisRepository(_context);
            TableOfContentsRepository = new TableOfContentsRepository(_context);
            SessionRepository = new SessionRepository(_context);
            DocumentHistoryRepository = new DocumentHistoryRepository(_context);
            BriefcaseRepository = new BriefcaseRepository(_context);
            SynchronizationStateRepository = new SynchronizationStateRepository(_context);
            TelemetryRepository = new TelemetryRepository(_context);
        }

        public void Commit()
        {
            // A unit nested in a read-only outer unit also has no scope, so it cannot commit even
            // when created writable.
            if (_transaction == null)
            {
                throw new InvalidOperationException("Unit of Work is in read-only mode.");
            }

            _isCommitted = true;
        }

        public void Dispose()
        {
            CompleteTransaction();
        }

        private void ConfigureContextAndTransaction(bool isReadOnly)
        {
            _unitOfWorksCount++;
            // Nested units reuse the outer context and scope, whatever their own isReadOnly value.
            if (_unitOfWorksCount > 1)
            {
                return;
            }

            if (!isReadOnly)
            {
                // The scope is created before the connection opens, so the connection can join it
                // as the ambient transaction.
                _transaction = new TransactionScope();
            }

            try
            {
                _context = new SqliteContext(_fileManager, isReadOnly);
            }
            catch
            {
                // A unit of work that could not open the database is not counted: the thread's next one opens it again.
                _unitOfWorksCount--;
                _transaction?.Dispose();
                _transaction = null;
                throw;
            }
        }

        private void CompleteTransaction()
        {
            _unitOfWorksCount--;
            if (_unitOfWorksCount > 0)
            {
                return;
            }

            if (_isCommitted)
            {
                // Without Commit, the scope is disposed uncompleted and its work rolls back.
                _transaction?.Complete();
            }

            _context.Dispose();
            _context = null;
            _transaction?.Dispose();
            _transaction = null;
        }
    }
}
