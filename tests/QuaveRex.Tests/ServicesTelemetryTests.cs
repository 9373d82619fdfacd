using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logic.Telemetry;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using Xunit;

namespace QuaveRex.Tests
{
    public class ServicesTelemetryTests : ServicesStandInTests
    {
        [Fact]
        public async Task AnEventIsStoredThenSentAsAFormHitAndDeleted()
        {
            var telemetryService = Container.Resolve<ITelemetryService>();
            telemetryService.Send<StartManualSynchronizationOperationEvent>();
            Assert.Equal(0, StoredCount());

            Settings.Set(SettingKey.Global.TelemetryEnabled, true);
            telemetryService.Send<StartManualSynchronizationOperationEvent>();
            Assert.Equal(1, StoredCount());

            var url = $"http://127.0.0.1:{FreePort()}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Environment.SetEnvironmentVariable("QUAVEREX_ANALYTICS_URL", url + "collect");
            try
            {
                // One round of the 30-second loop that Initialize starts.
                var synchronization = Container.Resolve<ITelemetrySynchronizationService>();
                var sending = (Task)synchronization.GetType()
                    .GetMethod("SynchronizeTelemetries", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(synchronization, null);

                var context = await listener.GetContextAsync();
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                context.Response.Close();
                await sending;

                Assert.Equal("application/x-www-form-urlencoded", context.Request.ContentType);
                var hit = body.Split('&').Select(p => p.Split('='))
                    .ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
                var expected = new StartManualSynchronizationOperationEvent();
                Assert.Equal("event", hit["t"]);
                Assert.Equal(expected.Category, hit["ec"]);
                Assert.Equal(expected.Description, hit["ea"]);
                Assert.Equal(SystemUserId, hit["cid"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUAVEREX_ANALYTICS_URL", null);
            }

            Assert.Equal(0, StoredCount());
        }

        private int StoredCount()
        {
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().CreateReadOnly())
            {
                return uow.TelemetryRepository.GetByUserId(null).Count;
            }
        }
    }
}
