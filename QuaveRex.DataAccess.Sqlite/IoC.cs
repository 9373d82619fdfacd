/*
 * Registers the SQLite unit-of-work factory with Autofac under every interface it implements.
 */
namespace QuaveRex.DataAccess.Sqlite
{
    using Autofac;

    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SqliteUnitOfWorkFactory>().AsImplementedInterfaces();
        }
    }
}
