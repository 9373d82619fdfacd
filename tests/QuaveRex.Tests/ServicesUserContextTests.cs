using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using Xunit;

namespace QuaveRex.Tests
{
    public class ServicesUserContextTests : ServicesStandInTests
    {
        private const string Login = "jan.kowalski@example.pl";

        private readonly IUserContext _userContext;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public ServicesUserContextTests()
        {
            _userContext = Container.Resolve<IUserContext>();
            _unitOfWorkFactory = Container.Resolve<IUnitOfWorkFactory>();
        }

        [Fact]
        public async Task LogInWithoutLicenceIsRefusedAndStoresNothing()
        {
            var result = await _userContext.LogIn(Login, "secret", true);

            Assert.Equal(UserContextResult.NoLicence, result);
            Assert.False(_userContext.Restore());
            using (var uow = _unitOfWorkFactory.CreateReadOnly())
            {
                Assert.Null(uow.SessionRepository.GetBySystemUserId(SystemUserId));
                Assert.Null(uow.UserRepository.GetByLogin(Login));
            }
        }

        [Fact]
        public async Task AnEmptyEmailIsRefusedBeforeAnyCall()
        {
            Settings.Set(SettingKey.Global.BorgApiLogOnUrl, $"http://127.0.0.1:{FreePort()}/borg/LogOnWebService.asmx");

            Assert.Equal(UserContextResult.InvalidCredentials, await _userContext.LogIn("", "secret", true));
        }

        [Fact]
        public async Task AStoredSessionRestoresAndLogsOut()
        {
            // Behind the log-on: the user and session stored as a successful log-on with "remember me" stores them;
            // an expired licence is refused.
            var user = new User { Login = Login, Name = "Jan Kowalski", LicenceExpirationDate = DateTime.UtcNow.AddDays(-1) };
            using (var uow = _unitOfWorkFactory.Create())
            {
                var session = Session.CreateValid("S1", user.Name);
                session.User = user;
                session.SystemUserId = SystemUserId;
                uow.UserRepository.Save(session.User);
                uow.SessionRepository.Save(session);
                uow.Commit();
            }

            var changes = new List<UserContextChangeType>();
            _userContext.ContextChanged += changes.Add;

            Assert.False(_userContext.Restore());
            Assert.Equal(UserContextResult.ConnectionWithSytatiaOnlineFailed, await _userContext.AutoLogIn());
            using (var uow = _unitOfWorkFactory.Create())
            {
                user.LicenceExpirationDate = DateTime.UtcNow.AddDays(30);
                uow.UserRepository.Save(user);
                uow.Commit();
            }

            Assert.Equal(UserContextResult.Success, await _userContext.AutoLogIn());
            Assert.True(_userContext.Restore());
            Assert.Equal(Login, _userContext.User.Login);
            Assert.True(_userContext.Session.IsAuthenticated);

            _userContext.LogOut();

            Assert.False(_userContext.Restore());
            Assert.Null(_userContext.Session);
            Assert.Equal(new[] { UserContextChangeType.LoggedIn, UserContextChangeType.SignedOut }, changes);
            Assert.NotEqual(UserContextResult.Success, await _userContext.AutoLogIn());
        }
    }
}
