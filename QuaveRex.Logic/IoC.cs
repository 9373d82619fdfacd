/*
 * Registers this assembly's services with an Autofac container builder, grouped by area: document
 * sources, factories, synchronization services, view models, utilities and a cache. Configure is
 * the single entry point and must run before the container is built. Most registrations expose
 * only implemented interfaces, so consumers resolve them by interface. A few are single instances
 * shared across the application; the rest, including every view model, get a new instance per
 * resolution under Autofac's default lifetime.
 */
using Autofac;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Logic.Synchronization;
using QuaveRex.Logic.Synchronization.DocumentSources;
using QuaveRex.Logic.Synchronization.Documents;
using QuaveRex.Logic.Synchronization.Synchronizers;
using QuaveRex.Logic.Synchronization.Tasks;
using QuaveRex.Logic.Utils;
using QuaveRex.Logic.ViewModels;

namespace QuaveRex.Logic
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            ConfigureDocumentSources(containerBuilder);
            ConfigureFactories(containerBuilder);
            ConfigureSynchronizationServices(containerBuilder);
            ConfigureViewModels(containerBuilder);
            ConfigureUtils(containerBuilder);
            ConfigureCache(containerBuilder);
        }

        private static void ConfigureDocumentSources(ContainerBuilder containerBuilder)
        {
            // If several of these sources share an interface, resolving that interface yields the
            // last one registered, while resolving an IEnumerable of it yields all of them in
            // registration order.
            containerBuilder.RegisterType<NewDocumentsSource>().AsImplementedInterfaces();
            containerBuilder.RegisterType<OutdatedDocumentsSource>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ExistingDocumentsSource>().AsImplementedInterfaces();
            containerBuilder.RegisterType<OutdatedCommentariesSource>().AsImplementedInterfaces();
            containerBuilder.RegisterType<NotSynchronizedDocumentsSource>().AsImplementedInterfaces();
        }

        private static void ConfigureFactories(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SynchronizerFactory>().AsImplementedInterfaces();
            containerBuilder.RegisterType<SynchronizationTaskFactory>().AsImplementedInterfaces();
        }

        private static void ConfigureSynchronizationServices(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<HistoryDownloader>().AsImplementedInterfaces();
            containerBuilder.RegisterType<BriefcaseDownloader>().AsImplementedInterfaces();
            // SingleInstance makes every consumer share one synchronization service and its state.
            containerBuilder.RegisterType<SynchronizationService>().AsImplementedInterfaces().SingleInstance();
            // AsSelf plus AsImplementedInterfaces on one registration means resolving by the
            // concrete type or by any of its interfaces returns the same single instance.
            containerBuilder.RegisterType<SynchronizationNotificationsService>().AsSelf().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureViewModels(ContainerBuilder containerBuilder)
        {
            // Assembly scanning picks up every ViewModelBase subclass in this assembly, so a new
            // view model needs no explicit registration here.
            containerBuilder
                .RegisterAssemblyTypes(typeof(IoC).Assembly)
                .Where(x => x.IsAssignableTo<ViewModelBase>())
                .AsSelf()
                .AsImplementedInterfaces();
        }

        private static void ConfigureUtils(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<DocumentStatus>().AsImplementedInterfaces();
            // Shared as one instance, so events raised by this monitor reach every view model that
            // subscribes to it.
            containerBuilder.RegisterType<TelreRexServiceStatusMonitor>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<FirstTimeStartupService>().AsImplementedInterfaces().SingleInstance();
        }

        private static void ConfigureCache(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SimpleCache>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
