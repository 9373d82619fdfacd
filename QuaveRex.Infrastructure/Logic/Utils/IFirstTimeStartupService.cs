namespace QuaveRex.Infrastructure.Logic.Utils
{
    /// <summary>
    /// Service, that handles first time startup.
    /// </summary>
    public interface IFirstTimeStartupService
    {
        /// <summary>
        /// Resolve, whether the application is started for the first time.
        /// </summary>
        bool IsFirstTimeStartup();
        
        /// <summary>
        /// Resolves the first time startup.
        /// </summary>
        void ResolveFirstTimeStartup();
    }
}
