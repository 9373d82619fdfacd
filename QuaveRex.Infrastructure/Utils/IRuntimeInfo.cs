/*
 * Exposes the runtime version, the runtime name and the operating-system version as strings.
 */
namespace QuaveRex.Infrastructure.Utils
{
    public interface IRuntimeInfo
    {
        string Version { get; }

        string Name { get; }

        string OSVersion { get;  }
    }
}
