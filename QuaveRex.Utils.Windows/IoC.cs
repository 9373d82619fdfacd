/*
 * Registers this assembly's implementations with Autofac under all the interfaces they implement.
 * ApplicationUpdater and IpcMutexFactory are single instances, so the container shares one mutex
 * factory and therefore one mutex dispatcher thread. The other types get a new instance on each
 * resolution.
 */
using Autofac;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Utils.Windows.IPC;
using QuaveRex.Utils.Windows.AppUpdater;

namespace QuaveRex.Utils.Windows
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ApplicationUpdater>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<InstallerDownloader>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ResourceContentReader>().AsImplementedInterfaces();
            containerBuilder.RegisterType<RibbonImageGenerator>().AsImplementedInterfaces();
            containerBuilder.RegisterType<SystemUser>().AsImplementedInterfaces();
            containerBuilder.RegisterType<IpcMutexFactory>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<TrayAutostartConfigurer>().AsImplementedInterfaces();
        }
    }
}
