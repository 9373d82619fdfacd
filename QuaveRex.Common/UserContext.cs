using System;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Common
{
    public class UserContext : IUserContext
    {
        private readonly ISessionService _sessionService;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ISystemUser _systemUser;
        private readonly ILogger _logger;

        public UserContext(ISessionService sessionService, IUnitOfWorkFactory unitOfWorkFactory, ISystemUser systemUser, ILoggerFactory loggerFactory)
        {
            _sessionService = sessionService;
            _unitOfWorkFactory = unitOfWorkFactory;
            _systemUser = systemUser;
            _logger = loggerFactory.Create(GetType());
        }

        public User User { get; private set; }

        public Session Session { get; private set; }

        public event Action<UserContextChangeType> ContextChanged;

        public bool Restore()
        {
            return User != null;
        }

        public async Task<UserContextResult> AutoLogIn()
        {
            Session session;
            using (var uow = _unitOfWorkFactory.CreateReadOnly())
            {
                session = uow.SessionRepository.GetBySystemUserId(_systemUser.Id);
            }

            if (session == null)
            {
                return UserContextResult.InvalidCredentials;
            }

            if (!IsLicenceValid(session.User.LicenceExpirationDate))
            {
                return UserContextResult.ConnectionWithSytatiaOnlineFailed;
            }

            try
            {
                if (!await _sessionService.Refresh(session.SessionId))
                {
                    return UserContextResult.CanNotGetAccessToken;
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Auto log-in failed.");
                return UserContextResult.CanNotGetAccessToken;
            }

            Change(session.User, session, UserContextChangeType.LoggedIn);
            return UserContextResult.Success;
        }

        public async Task<UserContextResult> LogIn(string login, string password, bool rememberCredentials)
        {
            if (string.IsNullOrWhiteSpace(login))
            {
                return UserContextResult.InvalidCredentials;
            }

            Session session;
            DateTime? licenceExpirationDate;
            try
            {
                session = await _sessionService.LogInWithCredentials(login, password);
                if (!session.IsAuthenticated)
                {
                    return ToResult(session.Error);
                }

                licenceExpirationDate = await _sessionService.GetLicenceExpirationDate(session.SessionId);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Log-in failed.");
                return UserContextResult.CanNotGetAccessToken;
            }

            if (!IsLicenceValid(licenceExpirationDate))
            {
                return UserContextResult.ConnectionWithSytatiaOnlineFailed;
            }

            using (var uow = _unitOfWorkFactory.Create())
            {
                session.User = uow.UserRepository.GetByLogin(login) ?? new User { Login = login };
                session.User.Name = session.UserName;
                session.User.LastLoginDate = DateTime.UtcNow;
                session.User.LicenceExpirationDate = licenceExpirationDate;
                uow.UserRepository.Save(session.User);

                session.SystemUserId = _systemUser.Id;
                uow.SessionRepository.DeleteBySystemUserId(_systemUser.Id);
                if (rememberCredentials)
                {
                    uow.SessionRepository.Save(session);
                }

                uow.Commit();
            }

            Change(session.User, session, UserContextChangeType.LoggedIn);
            return UserContextResult.Success;
        }

        public void LogOut()
        {
            using (var uow = _unitOfWorkFactory.Create())
            {
                uow.SessionRepository.DeleteBySystemUserId(_systemUser.Id);
                uow.Commit();
            }

            Change(null, null, UserContextChangeType.SignedOut);
        }

        private void Change(User user, Session session, UserContextChangeType changeType)
        {
            User = user;
            Session = session;
            ContextChanged?.Invoke(changeType);
        }

        private static bool IsLicenceValid(DateTime? licenceExpirationDate)
        {
            return licenceExpirationDate != null && licenceExpirationDate >= DateTime.UtcNow;
        }

        private static UserContextResult ToResult(SessionError? error)
        {
            switch (error)
            {
                case SessionError.InvalidCredentials:
                    return UserContextResult.InvalidCredentials;
                case SessionError.NoLicence:
                    return UserContextResult.NoLicence;
                case SessionError.ExceededMaximumFailedLogInAttempts:
                    return UserContextResult.ExceededMaximumFailedLogInAttempts;
                case SessionError.NoAccess:
                    return UserContextResult.NoAccess;
                default:
                    return UserContextResult.CanNotGetAccessToken;
            }
        }
    }
}
