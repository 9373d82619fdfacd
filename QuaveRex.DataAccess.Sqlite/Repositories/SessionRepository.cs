/*
 * Stores login sessions keyed by a system user id in SQLite via Dapper. GetBySystemUserId loads a
 * session with some of its User's columns attached, Save inserts or updates it, and
 * DeleteBySystemUserId removes it.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class SessionRepository : RepositoryBase<Session>, ISessionRepository
    {
        public SessionRepository(ISqliteContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns the first session for the id, with User filled only with Id, Name, Login and
        /// LicenceExpirationDate. It returns null when no session exists or when the session's User
        /// row is missing.
        /// </summary>
        public Session GetBySystemUserId(string systemUserId)
        {
            return Context.Connection
                .Query<Session, User, Session>(
                    @"
                    select s.*, u.Id, u.Name, u.Login, u.LicenceExpirationDate
                    from Session s
                    join User u
                    on s.UserId = u.Id
                    where s.SystemUserId = @SystemUserId",
                    (s, u) =>
                    {
                        s.User = u;

                        return s;
                    },
                    new { SystemUserId = systemUserId })
                .FirstOrDefault();
        }

        /// <summary>
        /// The update branch does not write UserId, so a session keeps the user it was inserted
        /// with. The insert branch needs entity.User to be set.
        /// </summary>
        public void Save(Session entity)
        {
            if (entity.IsNew)
                InsertEntity(
                    entity,
                    new
                    {
                        UserId = entity.User.Id,
                        entity.SystemUserId,
                        entity.SessionId
                    });
            else
                UpdateEntity(
                    entity,
                    new
                    {
                        Id = entity.Id,
                        entity.SystemUserId,
                        entity.SessionId
                    });
        }

        public void DeleteBySystemUserId(string systemUserId) =>
            Context.Connection.Execute(
                @"
                    delete
                    from [Session]
                    where [SystemUserId] = @SystemUserId",
                new { SystemUserId = systemUserId });
    }
}
