using System;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;

namespace QuaveRex.Infrastructure.Logic.Utils
{
    /// <summary>
    /// Two separate states, each with its own event. IsOnline is the network mode the application
    /// is set to, while CanAccessApiServices is whether the services can be reached. GoOnline is
    /// asynchronous because it pings first; GoOffline is synchronous.
    /// </summary>
    public interface ITelreRexServiceStatusMonitor
    {
        /// <summary>
        /// TELREREX services access status.
        /// </summary>
        bool CanAccessApiServices { get; }
        
        /// <summary>
        /// Whether app network mode is online or not.
        /// </summary>
        bool IsOnline { get; }
        
        /// <summary>
        /// Network connection mode has changed.
        /// </summary>
        event Action<NetworkConnectionMode, NetworkConnectionMode> NetworkConnectionModeChanged;
        
        /// <summary>
        /// Api services access status has changed.
        /// </summary>
        event Action ApiServicesStatusChanged;
        
        /// <summary>
        /// Pings online services and tries to change mode "offline -> online".
        /// </summary>
        Task GoOnline();
        
        /// <summary>
        /// Change network connection mode to "offline".
        /// </summary>
        void GoOffline();
        
        /// <summary>
        /// Resolves whether API service access is unstable.
        /// </summary>
        bool IsUnstable();
    }
}
