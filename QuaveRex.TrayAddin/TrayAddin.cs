/*
 * Runs the QuaveRex tray add-in inside the host's add-in lifecycle. The host takes the container
 * builder from GetContainerBuilder, then calls OnInitialize with the built container. OnInitialize
 * stores the container in two static properties, prepares the SQLite database and connects
 * application state changes to the tray icon. Configure then sets the add-in's view, label and
 * icon, opens the IPC mutex, starts telemetry synchronization and registers the close message
 * handler. OnFinish releases these in reverse order and disposes the container.
 */
using Autofac;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.FileAccess.Windows;
using QuaveRex.TrayAddin.Logger;
using QuaveRex.Common;
using QuaveRex.Services;
using QuaveRex.Logic;
using QuaveRex.TrayAddin.Navigation;
using QuaveRex.Utils.Windows;
using QuaveRex.Utils.Windows.IPC;
using QuaveRex.TrayAddin.Views;
using QuaveRex.TrayAddin.Views.Addin;
using QuaveRex.TrayAddin.Utils;
using SytatiaTray.AddinBase;
using System.Windows.Controls;
using QuaveRex.Infrastructure.Utils.IPC;
using GlobalMessagesRegister = QuaveRex.TrayAddin.GlobalMessagesRegister;

namespace QuaveRex.TrayAddin
{
    public class TrayAddin : TrayAddinBase
    {
        private IApplicationStateService _applicationStateService;
        private GlobalMessagesRegister _globalMessagesRegister;
        private IIpcMutex _ipcMutex;

        private TrayIconAnimation _normalStateAnimation;
        private TrayIconAnimation _offlineModeAnimation;
        private TrayIconAnimation _synchronizationAnimation;

        /// <summary>
        /// Static, so code outside the add-in's object graph can resolve services. It is only valid
        /// between OnInitialize and the container's disposal in OnFinish.
        /// </summary>
        public static IContainer Container { get; private set; }

        public override ContainerBuilder GetContainerBuilder()
        {
            return IoC.GetContainerBuilder();
        }

        public override void OnInitialize(IContainer container)
        {
            // Both static container references must be set before anything else, because
            // InitializeDatabase and Configure resolve services from the container.
            Container = container;
            QuaveRex.UI.Wpf.Common.IoC.Container = Container;

            InitializeDatabase();
            _applicationStateService = Container.Resolve<IApplicationStateService>();
            // Subscribing before Configure lets later state changes swap the icon. Configure still
            // applies the current state once, because subscribing does not fire the event.
            _applicationStateService.StateChanged += SetupIcon;

            Configure();
        }

        public override void OnFinish()
        {
            // Teardown reverses setup: handlers and the mutex are released while the container is
            // still alive, and the container is disposed last, just before the base cleanup.
            _globalMessagesRegister.Unregister();
            _applicationStateService.StateChanged -= SetupIcon;
            _ipcMutex.Dispose();
            Container.Dispose();

            base.OnFinish();
        }

        private void Configure()
        {
            UserControl = Container.Resolve<AddinView>();
            Label = @"QuaveRex";

            // The animations must exist before SetupIcon runs, or the icon would be assigned null.
            ConfigureIconAnimations();
            SetupIcon(_applicationStateService.ApplicationState);

            // The mutex is kept in a field so OnFinish can dispose it.
            _ipcMutex = Container.Resolve<IIpcMutexFactory>().OpenSynchronizationMaster();
            _ipcMutex.TakeOwnership(false);
            Container.Resolve<Infrastructure.Logic.Telemetry.ITelemetrySynchronizationService>().Initialize();

            // Registered last, so a close message can only trigger a shutdown once the rest of the
            // setup has run.
            _globalMessagesRegister = new GlobalMessagesRegister();
            _globalMessagesRegister.Register();
        }

        private void InitializeDatabase()
        {
            var sqliteInitializer = new SqliteInitializer(Container.Resolve<Infrastructure.FileAccess.IFileManager>());
            sqliteInitializer.Initialize();
        }

        private void ConfigureIconAnimations()
        {
            _normalStateAnimation = new TrayIconAnimationBuilder()
                .SetFrameMilliseconds(100)
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/NormalIcon.ico")
                .Build();

            _offlineModeAnimation = new TrayIconAnimationBuilder()
                .SetFrameMilliseconds(100)
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/OfflineModeIcon.ico")
                .Build();

            // The synchronization icon cycles through four frames, each shown for 100 ms. The
            // other two states use a single static frame.
            _synchronizationAnimation = new TrayIconAnimationBuilder()
                .SetFrameMilliseconds(100)
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/SynchronizationInProgressIcon_Frame00.ico")
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/SynchronizationInProgressIcon_Frame01.ico")
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/SynchronizationInProgressIcon_Frame02.ico")
                .AddFrame("pack://application:,,,/QuaveRex.TrayAddin;component/Resources/Icons/SynchronizationInProgressIcon_Frame03.ico")
                .Build();
        }

        /// <summary>
        /// Chooses the icon and tooltip for a state. It runs once from Configure and again on every
        /// StateChanged event.
        /// </summary>
        private void SetupIcon(ApplicationState state)
        {
            switch (state)
            {
                case ApplicationState.Normal:
                    Icon = _normalStateAnimation;
                    TrayTooltip = Assets.Resources.Network.OnlineMode;
                    break;
                case ApplicationState.OfflineMode:
                    Icon = _offlineModeAnimation;
                    TrayTooltip = Assets.Resources.Network.OfflineMode;
                    break;
                case ApplicationState.SynchronizationInProgress:
                    Icon = _synchronizationAnimation;
                    TrayTooltip = Assets.Resources.Synchronization.SynchronizationInProgress;
                    break;
                // An unlisted state leaves the previous icon and tooltip unchanged.
                default:
                    return;
            }
        }
    }
}
