/*
 * Builds the two Autofac containers the application uses. BuildStartup creates a small container
 * with file access, logging, user, runtime info, pipe server and client, and one shared argument
 * handler. Build assembles the main container from each layer's own Configure method plus this
 * assembly's views, navigation, IPC, history-section and runtime-info registrations. It then hands
 * that container to the common WPF library, so code there resolves from the same container.
 * Container stays null until Build has run.
 */
using Autofac;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.Logic.ViewModels;
using QuaveRex.FileAccess.Windows;
using QuaveRex.UI.Wpf.App.Logger;
using QuaveRex.UI.Wpf.App.Navigation;
using QuaveRex.UI.Wpf.App.Utils;
using QuaveRex.UI.Wpf.App.Views.Documents.History;
using QuaveRex.UI.Wpf.App.Views.Runtime;
using QuaveRex.Utils.Windows.IPC;
using QuaveRex.Utils.Windows.Pipes;
using QuaveRex.Utils.Windows;
using System.Linq;
using System.Reflection;
using QuaveRex.Services;
using QuaveRex.Logic;
using IContainer = Autofac.IContainer;
using ILogger = QuaveRex.Infrastructure.Logger.ILogger;
using ViewBase = QuaveRex.UI.Wpf.App.ViewBase;

namespace QuaveRex.UI.Wpf.App
{
    internal static class IoC
    {
        /// <summary>
        /// Assigned only by BuildStartup, so it is null before that call.
        /// </summary>
        public static IContainer StartupContainer { get; private set; }

        /// <summary>
        /// Assigned only by Build. It is not available to consumers before Build completes.
        /// </summary>
        public static IContainer Container { get; private set; }

        public static void BuildStartup()
        {
            var containerBuilder = new ContainerBuilder();
            containerBuilder.RegisterType<FileManager>().AsImplementedInterfaces();
            containerBuilder.RegisterType<NLogLoggerFactory>().AsImplementedInterfaces();
            containerBuilder.RegisterType<SystemUser>().AsImplementedInterfaces();
            containerBuilder.RegisterType<RuntimeInfo>().AsImplementedInterfaces();
            containerBuilder.RegisterType<PipeServer>().AsImplementedInterfaces();
            containerBuilder.RegisterType<PipeClient>().AsImplementedInterfaces();
            // As a single instance, every resolve from the startup container returns the same
            // handler, so its state is shared. The other registrations here give a new instance
            // per resolve.
            containerBuilder.RegisterType<InputArgumentHandler>().AsSelf().SingleInstance();

            StartupContainer = containerBuilder.Build();
        }

        public static void Build()
        {
            var containerBuilder = new ContainerBuilder();

            ConfigureLogger(containerBuilder);
            ConfigureDependencies(containerBuilder);
            ConfigureViews(containerBuilder);
            ConfigureNavigationService(containerBuilder);
            ConfigureIpcService(containerBuilder);
            ConfigureHistorySections(containerBuilder);
            ConfigureRunTimeInfoService(containerBuilder);
            
            Container = containerBuilder.Build();

            // Runs after Container is assigned, so the common library receives the finished
            // container.
            SetContainers();
        }

        private static void ConfigureDependencies(ContainerBuilder containerBuilder)
        {
            QuaveRex.DataAccess.Sqlite.IoC.Configure(containerBuilder);
            QuaveRex.FileAccess.Windows.IoC.Configure(containerBuilder);
            QuaveRex.Common.IoC.Configure(containerBuilder);
            QuaveRex.Services.IoC.Configure(containerBuilder);
            QuaveRex.Logic.IoC.Configure(containerBuilder);
            QuaveRex.Logic.ViewModels.IoC.Configure(containerBuilder);
            QuaveRex.Utils.Windows.IoC.Configure(containerBuilder);
        }

        private static void SetContainers()
        {
            QuaveRex.UI.Wpf.Common.IoC.Container = Container;
        }

        private static void ConfigureLogger(ContainerBuilder containerBuilder)
        {
            // The logger factory is registered separately in each container, so each container
            // creates its own factory instances.
            containerBuilder.RegisterType<NLogLoggerFactory>().AsImplementedInterfaces();
        }

        private static void ConfigureViews(ContainerBuilder containerBuilder)
        {
            // Registers each concrete subclass of ViewBase and PageViewBase in this assembly as
            // its own type. This is what lets the navigation service resolve a view from a type it
            // finds by name.
            containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly()).Where(x => x.IsSubclassOf(typeof(ViewBase))).AsSelf();
            containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly()).Where(x => x.IsSubclassOf(typeof(PageViewBase))).AsSelf();
            // RuntimeViewModel is exposed only through its interfaces, not as its own type.
            containerBuilder.RegisterType(typeof(RuntimeViewModel)).AsImplementedInterfaces();
        }

        private static void ConfigureNavigationService(ContainerBuilder containerBuilder)
        {
            // As a single instance, all consumers share one navigation service, including its
            // NavigationRequested subscribers and its current page key.
            containerBuilder.RegisterType<ViewNavigationService>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureIpcService(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<NamedPipeIpcServiceClient>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureHistorySections(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<GreedySectionDocumentsConfigurator>().AsImplementedInterfaces();
        }

        private static void ConfigureRunTimeInfoService(ContainerBuilder containerBuilder)
        {
            // Here RuntimeInfo is a single instance, whereas the startup container creates a new
            // one per resolve.
            containerBuilder.RegisterType<RuntimeInfo>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
