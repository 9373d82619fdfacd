using System;
using System.Threading;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class SynchronizationData
    {
        public DateTime StartDate { get; }

        public CancellationToken CancellationToken { get; }

        public User User { get; }

        public Session Session { get; }

        public SynchronizationData(DateTime startDate, CancellationToken cancellationToken, User user, Session session)
        {
            StartDate = startDate;
            CancellationToken = cancellationToken;
            User = user;
            Session = session;
        }
    }
}
