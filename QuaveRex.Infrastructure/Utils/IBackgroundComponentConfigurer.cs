/*
 * Queries, enables, disables and runs a background component, where Enable and Disable return a
 * bool.
 */
namespace QuaveRex.Infrastructure.Utils
{
    public interface IBackgroundComponentConfigurer
    {
        bool IsEnabled();

        bool Enable();

        bool Disable();

        void Run();
    }
}
