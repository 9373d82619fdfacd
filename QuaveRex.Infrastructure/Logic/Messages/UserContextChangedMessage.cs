/*
 * Holds one settable change kind, which keeps its enum default until assigned.
 */
using QuaveRex.Infrastructure.Common;

namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class UserContextChangedMessage
    {
        public UserContextChangeType ChangeType { get; set; }
    }
}
