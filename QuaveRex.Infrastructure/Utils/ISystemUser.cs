/*
 * Exposes a system user's identifier as a string.
 */
namespace QuaveRex.Infrastructure.Utils
{
    public interface ISystemUser
    {
        string Id { get; }
    }
}
