using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using Xunit;

namespace QuaveRex.Tests
{
    public class ServicesTelreRexTests : ServicesStandInTests
    {
        private readonly Session _session = Session.CreateValid("S1", "Test User");
        private readonly ITelreRexService _telreRexService;

        public ServicesTelreRexTests() => _telreRexService = Container.Resolve<ITelreRexService>();

        [Fact]
        public async Task PagesADocumentSearchToTheEnd()
        {
            var fragments = await _telreRexService.GetFragmentedDocumentContent(_session, 4001, 1, DateTime.UtcNow);

            Assert.Equal(3, fragments.AllDocumentCount);
            Assert.Equal(new long[] { 11, 12, 13 }, fragments.Results.Select(f => f.FragmentId));
            Assert.All(fragments.Results, f => Assert.False(string.IsNullOrEmpty(f.Content)));
        }

        [Fact]
        public async Task WithoutSessionTheServerAnswers401()
        {
            await Assert.ThrowsAsync<UnauthorizedAccessException>(
                () => _telreRexService.GetHistory(Session.CreateValid("", "Test User"), DateTime.UtcNow));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(
                () => _telreRexService.GetDefaultDocumentFragment(Session.CreateValid("", "Test User"), 4001, 1, DateTime.UtcNow));
        }

        [Fact]
        public async Task ADeadServerIsAConnectionError()
        {
            Settings.Set(SettingKey.Global.TelreRexPath, $"http://127.0.0.1:{FreePort()}/api/");

            var exception = await Assert.ThrowsAsync<ApiException>(() => _telreRexService.GetHistory(_session, DateTime.UtcNow));

            Assert.Equal(ApiErrorCode.ConnectionError, exception.ErrorCode);
        }
    }
}
