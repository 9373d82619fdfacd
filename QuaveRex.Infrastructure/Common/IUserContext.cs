using System;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Common
{
    public interface IUserContext
    {
        User User { get; }
        Session Session { get; }

        event Action<UserContextChangeType> ContextChanged;

        bool Restore();
        Task<UserContextResult> AutoLogIn();
        Task<UserContextResult> LogIn(string login, string password, bool rememberCredentials);
        void LogOut();
    }
}
