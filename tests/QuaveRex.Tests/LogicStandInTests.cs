using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.IPC;
using QuaveRex.Utils.Windows.IPC;
using Xunit;

namespace QuaveRex.Tests
{
    // Logic (004) joined as the tray joins it: the parts' IoC.Configure, the IPC server, and the synchronization
    // master mutex the tray holds. The tests share one collection: one IPC pipe and one synchronization mutex.
    [Collection("Logic")]
    public abstract class LogicStandInTests : ServicesStandInTests, IDisposable
    {
        protected const string Login = "jan.kowalski@example.pl";
        protected static readonly TimeSpan Timeout = TimeSpan.FromMinutes(3);

        private readonly IIpcMutex _synchronizationMaster;

        protected LogicStandInTests()
        {
            _synchronizationMaster = Container.Resolve<IIpcMutexFactory>().OpenSynchronizationMaster();
            _synchronizationMaster.TakeOwnership(false);
            ResolveIpcService(Container);
        }

        protected override void Configure(ContainerBuilder builder)
        {
            Logic.IoC.Configure(builder);
            Utils.Windows.IoC.Configure(builder);
            builder.RegisterType<NamedPipeIpcServiceServer>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterInstance(Doubles).As<ISystemUser>().ExternallyOwned();
        }

        // The desktop app's container on the same database: the IPC client, no synchronization master mutex.
        protected IContainer BuildAppContainer(Action<ContainerBuilder> configure = null)
        {
            var builder = new ContainerBuilder();
            Common.IoC.Configure(builder);
            DataAccess.Sqlite.IoC.Configure(builder);
            Services.IoC.Configure(builder);
            builder.RegisterInstance(Doubles).AsImplementedInterfaces().ExternallyOwned();
            Logic.IoC.Configure(builder);
            Utils.Windows.IoC.Configure(builder);
            builder.RegisterType<NamedPipeIpcServiceClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterInstance(Doubles).As<ISystemUser>().ExternallyOwned();
            configure?.Invoke(builder);
            var container = builder.Build();
            ResolveIpcService(container);
            return container;
        }

        // The programs resolve the IPC service on their UI thread, whose context runs the message handlers;
        // a plain context stands in for the dispatcher here.
        private static void ResolveIpcService(IContainer container)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(previous ?? new SynchronizationContext());
            container.Resolve<IIpcService>();
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        // Behind the log-on: the user and session stored as a successful log-on with "remember me" stores them.
        protected async Task<User> SignIn()
        {
            var user = new User { Login = Login, Name = "Jan Kowalski", LicenceExpirationDate = DateTime.UtcNow.AddDays(30) };
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().Create())
            {
                var session = Session.CreateValid("S1", user.Name);
                session.User = user;
                session.SystemUserId = SystemUserId;
                uow.UserRepository.Save(user);
                uow.SessionRepository.Save(session);
                uow.Commit();
            }

            await SignIn(Container);
            return user;
        }

        protected static async Task SignIn(IContainer container)
        {
            Assert.Equal(UserContextResult.Success, await container.Resolve<IUserContext>().AutoLogIn());
        }

        protected async Task<bool> Synchronize(Action start)
        {
            var finished = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action<bool> onFinished = result => finished.TrySetResult(result);
            var notifications = Container.Resolve<ISynchronizationNotificationsService>();
            notifications.SynchronizationFinished += onFinished;
            try
            {
                start();
                return await finished.Task.WaitAsync(Timeout);
            }
            finally
            {
                notifications.SynchronizationFinished -= onFinished;
            }
        }

        public new void Dispose()
        {
            _synchronizationMaster.Release();
            _synchronizationMaster.Dispose();
            base.Dispose();
        }
    }
}
