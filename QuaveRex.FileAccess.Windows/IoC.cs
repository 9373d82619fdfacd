using Autofac;

namespace QuaveRex.FileAccess.Windows
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<FileManager>().AsImplementedInterfaces();
        }
    }
}
