/*
 * Builds named mutexes in two scopes: per-user names that embed the system user id, and a global
 * name shared by all users. On Windows each mutex is created with one access rule that grants full
 * control to a single SID. That SID is the current user for local names and the world SID for the
 * global name. Elsewhere a plain named Mutex is created. Every mutex shares the one
 * SingleThreadSynchronizationContext owned by the factory, so every acquire and release runs on
 * its single dispatcher thread, and disposing the factory stops that thread.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.IPC;

namespace QuaveRex.Utils.Windows.IPC
{
    public class IpcMutexFactory : IIpcMutexFactory, IDisposable
    {
        private readonly ISystemUser _systemUser;
        private readonly ILoggerFactory _loggerFactory;
        private readonly SingleThreadSynchronizationContext _synchronizationContext;

        public IpcMutexFactory(ISystemUser systemUser, ILoggerFactory loggerFactory)
        {
            _systemUser = systemUser;
            _loggerFactory = loggerFactory;
            _synchronizationContext = new SingleThreadSynchronizationContext();
        }

        public IIpcMutex OpenUserContextMaster()
        {
            return OpenLocal("usercontext_master");
        }

        public IIpcMutex OpenSynchronizationMaster()
        {
            return OpenLocal("synchronization_master");
        }

        public IIpcMutex OpenSynchronization()
        {
            return OpenGlobal("synchronization");
        }

        public void Dispose()
        {
            _synchronizationContext.Dispose();
        }

        private IIpcMutex OpenLocal(string name)
        {
            // Because the user id is part of the name, two users on one machine get separate
            // mutexes, while processes of the same user open the same one.
            name = $"{Consts.Guid}_{_systemUser.Id}_{name}";
            // On Windows the user id is parsed as a SID string, which matches what SystemUser
            // returns on Windows.
            return new IpcMutex(name, CreateMutex(name, OperatingSystem.IsWindows() ? new SecurityIdentifier(_systemUser.Id) : null), _loggerFactory, _synchronizationContext);
        }

        private IIpcMutex OpenGlobal(string name)
        {
            // The world SID lets processes of any user open the same global mutex.
            SecurityIdentifier everyoneSid = OperatingSystem.IsWindows() ? new SecurityIdentifier(WellKnownSidType.WorldSid, null) : null;
            name = $"{Consts.Guid}_{name}";

            return new IpcMutex(name, CreateMutex(name, everyoneSid), _loggerFactory, _synchronizationContext);
        }

        private Mutex CreateMutex(string name, SecurityIdentifier sid)
        {
            // Outside Windows no access control is applied, only the name.
            if (!OperatingSystem.IsWindows())
                return new Mutex(false, name);

            MutexAccessRule mutexAccessRule = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);
            MutexSecurity mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(mutexAccessRule);

            // initiallyOwned is false, so creating or opening the mutex never takes it; ownership
            // comes only from TakeOwnership. The createdNew result is discarded, so whether the
            // name already existed is not checked.
            return MutexAcl.Create(false, name, out _, mutexSecurity);
        }
    }
}
