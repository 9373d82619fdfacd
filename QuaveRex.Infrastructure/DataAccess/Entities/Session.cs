using QuaveRex.Infrastructure.Services;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class Session : Entity
    {
        public User User { get; set; }
        public string SystemUserId { get; set; }
        public string SessionId { get; set; }
        public string UserName { get; private set; }
        public SessionError? Error { get; private set; }
        public bool IsAuthenticated => Error == null && SessionId != null;

        public static Session CreateValid(string sessionId, string userName) =>
            new Session { SessionId = sessionId, UserName = userName };

        public static Session CreateInvalid(SessionError error) => new Session { Error = error };
    }
}
