using System;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Services
{
    public interface ISessionService
    {
        /// <summary>
        /// Logs user in, and yields session if login succeeded.
        /// </summary>
        /// <param name="login">User's login.</param>
        /// <param name="password">User's password.</param>
        /// <returns>Session if login succeeded. Null otherwise.</returns>
        Task<Session> LogInWithCredentials(string login, string password);

        /// <summary>
        /// Logs user in using the session's id, and yields boolean value,
        /// determining if session's id is session still valid.
        /// </summary>
        /// <param name="sessionId">Session's id.</param>
        /// <returns>True if session is valid. False otherwise.</returns>
        Task<bool> Refresh(string sessionId);
        
        /// <summary>
        /// Gets expiration date (UTC!) of user's licence.
        /// </summary>
        /// <param name="sessionId">Session's id.</param>
        /// <returns>Date time, if request succeeded. Null otherwise.</returns>
        Task<DateTime?> GetLicenceExpirationDate(string sessionId);

        string GetSeamlessAuthRedirectUrl(string targetUrl, string sessionId);
    }
}
