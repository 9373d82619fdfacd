using System;
using QuaveRex.Infrastructure.DataAccess.Repositories;

namespace QuaveRex.Infrastructure.DataAccess
{
    public interface IUnitOfWork : IDisposable
    {
        IDocumentRepository DocumentRepository { get; }
        IUserRepository UserRepository { get; }
        IUserSettingRepository UserSettingRepository { get; }
        IGlobalSettingRepository GlobalSettingRepository { get; }
        IHistoryRepository HistoryRepository { get; }
        IThesisRepository ThesisRepository { get; }
        ITableOfContentsRepository TableOfContentsRepository { get; }
        ISessionRepository SessionRepository { get; }
        IDocumentHistoryRepository DocumentHistoryRepository { get; }
        IBriefcaseRepository BriefcaseRepository { get; }
        ISynchronizationStateRepository SynchronizationStateRepository { get; }
        ITelemetryRepository TelemetryRepository { get; }

        void Commit();
    }
}
