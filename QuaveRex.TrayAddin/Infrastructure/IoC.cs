/*
 * Builds the Autofac container builder for the tray add-in. It combines this add-in's own
 * registrations with the configuration methods of the other project layers. Views and view models
 * are found by scanning this assembly for types. The navigation, IPC server, application state and
 * runtime info services are each registered as single shared instances. The caller builds the
 * container from the returned builder.
 */
using System.Reflection;
using Autofac;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.FileAccess.Windows;
using QuaveRex.TrayAddin.Logger;
using QuaveRex.Common;
using QuaveRex.Services;
using QuaveRex.Logic;
using QuaveRex.TrayAddin.Navigation;
using QuaveRex.Utils.Windows;
using QuaveRex.Utils.Windows.IPC;
using QuaveRex.TrayAddin.Views;
using QuaveRex.TrayAddin.Utils;
using QuaveRex.Logic.ViewModels;
using QuaveRex.UI.Wpf.Common;

namespace QuaveRex.TrayAddin
{
    internal static class IoC
    {
        public static ContainerBuilder GetContainerBuilder()
        {
            var containerBuilder = new ContainerBuilder();

            // Order matters where two steps register the same service: Autofac resolves the last
            // registration, so a layer configured later replaces an earlier default.
            ConfigureLogger(containerBuilder);
            ConfigureDependencies(containerBuilder);
            ConfigureViews(containerBuilder);
            ConfigureNavigationService(containerBuilder);
            ConfigureIpcService(containerBuilder);
            ConfigureApplicationStateService(containerBuilder);
            ConfigureRuntimeInfo(containerBuilder);

            return containerBuilder;
        }

        private static void ConfigureLogger(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<NLogLoggerFactory>().AsImplementedInterfaces();
        }

        private static void ConfigureDependencies(ContainerBuilder containerBuilder)
        {
            DataAccess.Sqlite.IoC.Configure(containerBuilder);
            FileAccess.Windows.IoC.Configure(containerBuilder);
            Common.IoC.Configure(containerBuilder);
            Services.IoC.Configure(containerBuilder);
            QuaveRex.Logic.IoC.Configure(containerBuilder);
            QuaveRex.Utils.Windows.IoC.Configure(containerBuilder);
        }

        private static void ConfigureViews(ContainerBuilder containerBuilder)
        {
            // IsSubclassOf leaves out the base classes themselves, so only concrete views deriving
            // from either ViewBase are registered. They keep Autofac's default lifetime, so each
            // resolve creates a new view.
            containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly()).Where(x => x.IsSubclassOf(typeof(UI.Wpf.Common.ViewBase))).AsSelf();
            containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly()).Where(x => x.IsSubclassOf(typeof(Views.ViewBase))).AsSelf();

            // View models are exposed both as their class and as every interface they implement,
            // so callers can resolve, for example, IDocumentsViewModel. A class that only
            // implements such an interface, without deriving from ViewModelBase, is not picked up.
            containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly()).Where(x => x.IsAssignableTo<ViewModelBase>()).AsSelf().AsImplementedInterfaces();
        }

        private static void ConfigureNavigationService(ContainerBuilder containerBuilder)
        {
            // SingleInstance makes every consumer in this container share one navigation service.
            containerBuilder.RegisterType<ViewNavigationService>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureIpcService(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<NamedPipeIpcServiceServer>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureApplicationStateService(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ApplicationStateService>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureRuntimeInfo(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<RuntimeInfo>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
