using Autofac;

namespace QuaveRex.Common
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<UserSettingsManager>().AsImplementedInterfaces();
            containerBuilder.RegisterType<GlobalSettingsManager>().AsImplementedInterfaces();
            containerBuilder.RegisterType<UserContext>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
