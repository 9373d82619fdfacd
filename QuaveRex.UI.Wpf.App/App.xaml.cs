using System.Windows;
using Autofac;
using GalaSoft.MvvmLight.Views;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.UI.Wpf.App.Utils;

namespace QuaveRex.UI.Wpf.App
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            IoC.BuildStartup();
            var inputArgumentHandler = IoC.StartupContainer.Resolve<InputArgumentHandler>();
            if (!inputArgumentHandler.Handle(e.Args))
            {
                Shutdown();
                return;
            }

            IoC.Build();
            new SqliteInitializer(IoC.Container.Resolve<IFileManager>()).Initialize();
            new GlobalMessagesRegister(this).Register();

            IoC.Container.Resolve<INavigationService>().NavigateToView<ILoginViewModel>(new LoginParams
            {
                DocumentToOpen = inputArgumentHandler.DocumentToOpen
            });
        }

        protected override void OnExit(ExitEventArgs e)
        {
            IoC.Container?.Dispose();
            IoC.StartupContainer?.Dispose();

            base.OnExit(e);
        }
    }
}
