/*
 * Registers the services with an Autofac container builder, each exposed under every interface it
 * implements. Only TelemetrySynchronizationService is one shared instance; the others use
 * Autofac's default of a new instance per resolution.
 */
using QuaveRex.Services.Telemetry;
using QuaveRex.Services.Telemetry.TelemetryFactory;
using Autofac;

namespace QuaveRex.Services
{
    public static class IoC
    {
        public static void Configure(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SessionService>().AsImplementedInterfaces();

            containerBuilder.RegisterType<TelreRexService>().AsImplementedInterfaces();
            containerBuilder.RegisterType<TelemetryService>().AsImplementedInterfaces();
            containerBuilder.RegisterType<GoogleAnalyticsRequestFactory>().AsImplementedInterfaces();
            containerBuilder.RegisterType<TelemetrySynchronizationService>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
