using Autofac;
using SytatiaTray.UI.Logger;
using SytatiaTray.UI.Logic;
using SytatiaTray.UI.Utils;

namespace SytatiaTray.UI
{
    internal static class IoC
    {
        public static IContainer Container { get; private set; }

        public static void Build()
        {
            var containerBuilder = new ContainerBuilder();

            containerBuilder.RegisterType<NLogLoggerFactory>().As<ILoggerFactory>().SingleInstance();
            containerBuilder.RegisterType<LocalMachineRegistryEntries>().As<ILocalMachineRegistryEntries>();
            containerBuilder.RegisterType<AddinsLoader>().AsSelf();

            Container = containerBuilder.Build();
        }
    }
}
