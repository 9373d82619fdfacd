using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Logic.ViewModels.Login;
using QuaveRex.Logic.ViewModels.Settings;
using Xunit;
using Resources = QuaveRex.Assets.Resources;

namespace QuaveRex.Tests
{
    [Collection("Logic")]
    public class LogicViewModelTests : LogicStandInTests
    {
        [Fact]
        public async Task SettingsSaveTheIntervalTheSynchronizationReadsAndShowTheAutostartThatHolds()
        {
            var viewModel = Container.Resolve<SettingsViewModel>();

            viewModel.SelectedIntervalOption = 2;

            Assert.Equal(60, Settings.Get(SettingKey.Global.FullSynchronizationInterval, 15));

            // Autostart is on and turning it off is refused: it is shown on again.
            await SignIn();
            using var scope = Container.BeginLifetimeScope(builder => builder.RegisterInstance(Doubles).As<IBackgroundComponentConfigurer>().ExternallyOwned());
            var settings = scope.Resolve<SettingsViewModel>();
            settings.Initialize();
            Assert.True(settings.IsAutostartEnabled);
            settings.IsAutostartEnabled = false;
            Assert.True(settings.IsAutostartEnabled);
        }

        [Fact]
        public async Task LoginRefusesAnInvalidEmailAndShowsTheNoLicenceMessage()
        {
            var viewModel = Container.Resolve<LoginViewModel>();
            viewModel.IsValidationEnabled = true;
            viewModel.Email = "jan.kowalski";
            viewModel.Password = "secret";

            viewModel.LoginCommand.Execute(null);

            Assert.Equal(Resources.Shared.ValidEmail_ValidationError, viewModel[nameof(viewModel.Email)]);
            Assert.Null(viewModel.CommonValidationMessage);

            var message = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(viewModel.CommonValidationMessage))
                {
                    message.TrySetResult(viewModel.CommonValidationMessage);
                }
            };
            viewModel.Email = Login;
            viewModel.LoginCommand.Execute(null);

            Assert.Equal(Resources.Login.LoginNoLicence, await message.Task.WaitAsync(Timeout));
            Assert.Null(Doubles.CurrentPageKey);
        }

        [Fact]
        public async Task ALoginAfterAFailedAutoLoginOpensTheDocumentTheAppWasStartedWith()
        {
            var viewModel = Container.Resolve<LoginViewModel>();
            viewModel.SetParams(new LoginParams { DocumentToOpen = new DocumentIdentifier { Nro = 1001, Version = 2 } });
            viewModel.Initialize();
            Assert.True(viewModel.IsMainPageVisible);
            Assert.Null(Doubles.CurrentPageKey);

            await SignIn();

            Assert.Equal("default", Doubles.CurrentPageKey);
            var document = ((MainWindowParams)((NavigationServiceParams)Doubles.CurrentParameter).Parameter).DocumentToOpen;
            Assert.Equal((1001L, 2L), (document.Nro, document.Version));
        }
    }
}
