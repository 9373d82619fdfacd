using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Logic.ViewModels;
using Xunit;
using Resources = QuaveRex.Assets.Resources;

namespace QuaveRex.Tests
{
    [Collection("Logic")]
    public class LogicSynchronizationTests : LogicStandInTests
    {
        [Fact]
        public async Task FullSynchronizationFillsTheDatabaseAndTheStatusShowsTheLastSync()
        {
            var user = await SignIn();
            var viewModel = Container.Resolve<SynchronizationViewModel>();
            viewModel.Initialize();
            Assert.Equal(Resources.Synchronization.NoRecentSynchronizationStatus, viewModel.State);
            var states = new List<SynchronizationState>();
            Container.Resolve<ISynchronizationNotificationsService>().SynchronizationStateChanged += state =>
            {
                lock (states)
                {
                    states.Add(state);
                }
            };

            Assert.True(await Synchronize(() => viewModel.SynchronizeCommand.Execute(null)));

            using (var uow = Container.Resolve<IUnitOfWorkFactory>().CreateReadOnly())
            {
                var history = uow.HistoryRepository.GetAll(user.Id);
                Assert.All(new long[] { 1001, 2001, 3001, 5001 }, nro => Assert.Contains(nro, history.Select(h => h.Document.Nro)));
                Assert.All(history, h => Assert.True(h.IsAvailable));
                var briefcase = uow.BriefcaseRepository.GetAll(user.Id);
                Assert.All(new long[] { 1001, 3001, 4001 }, nro => Assert.Contains(nro, briefcase.Select(b => b.Nro)));
                Assert.All(briefcase, b => Assert.True(b.IsAvailable));
                Assert.Equal("Umowy<>Orzeczenia", briefcase.Single(b => b.Nro == 3001).Folders);

                Assert.Contains("art_2", uow.TableOfContentsRepository.GetByDocumentNroAndVersion(1001, 2).Contents);
                Assert.Contains("AMENDMENT", uow.DocumentHistoryRepository.GetByDocumentNro(1001).Content);
                Assert.Contains("Pojęcia", uow.TableOfContentsRepository.GetByDocumentNro(4001).Contents);
                Assert.Contains("2002", uow.TableOfContentsRepository.GetByDocumentNro(2001).Contents);
                var judgement = uow.DocumentRepository.GetByNroAndVersion(3001, 1);
                Assert.Equal(new long[] { 3101, 3102 }, uow.ThesisRepository.GetAllByDocumentId(judgement.Id).Select(t => t.Nro).OrderBy(n => n));
                Assert.Null(uow.SynchronizationStateRepository.Get());
            }

            Assert.Contains(states, state => state.Stage == SynchronizationStage.NewDocuments && state.StageMaxProgress > 0);
            Assert.All(states, state => Assert.InRange(state.StageProgress, 0, state.StageMaxProgress));

            var userSettings = Container.Resolve<IUserSettingsManager>();
            var lastSync = new DateTime(userSettings.Get(SettingKey.User.LastShortSynchronizationSuccessDate, 0L)).ConvertFromUtc();
            Assert.Equal(string.Format(Resources.Synchronization.RecentSynchonizationStatusFormat, lastSync), viewModel.State);
            Assert.False(viewModel.IsInProgress);

            // Of the two stored versions of act 1001, only the one changed since the last synchronization is outdated.
            userSettings.Set(SettingKey.User.LastSynchronizationDateTime, new DateTime(2022, 1, 1).Ticks);
            var existing = new[]
            {
                new DocumentBasicData { Nro = 1001, Version = 1, MetadataChangeDate = new DateTime(2020, 1, 1), ContentChangeDate = new DateTime(2020, 1, 1) },
                new DocumentBasicData { Nro = 1001, Version = 2, MetadataChangeDate = new DateTime(2023, 7, 1), ContentChangeDate = new DateTime(2023, 7, 1) },
            };
            var outdated = Container.Resolve<IOutdatedDocumentsSource>().GetDocuments(null, existing);
            Assert.Equal(new long[] { 2 }, outdated.Select(d => d.Version));
        }

        [Fact]
        public async Task ASecondShortSynchronizationAsksOnlyForNewerHistory()
        {
            var user = await SignIn();
            var service = Container.Resolve<ISynchronizationService>();
            var unitOfWorkFactory = Container.Resolve<IUnitOfWorkFactory>();
            Assert.True(await Synchronize(service.EnqueueShortSynchronization));
            ClearHistory(unitOfWorkFactory, user.Id);

            Assert.True(await Synchronize(service.EnqueueShortSynchronization));
            using (var uow = unitOfWorkFactory.CreateReadOnly())
            {
                Assert.Empty(uow.HistoryRepository.GetAll(user.Id));
            }

            // As if the last short synchronization had been on 7 May 2024: only the later entries come.
            Container.Resolve<IUserSettingsManager>().Set(SettingKey.User.LastShortSynchronizationSuccessDate, new DateTime(2024, 5, 7).Ticks);
            Assert.True(await Synchronize(service.EnqueueShortSynchronization));
            using (var uow = unitOfWorkFactory.CreateReadOnly())
            {
                var nros = uow.HistoryRepository.GetAll(user.Id).Select(h => h.Document.Nro).ToList();
                Assert.Contains(3001, nros);
                Assert.Contains(5001, nros);
                Assert.DoesNotContain(1001, nros);
                Assert.DoesNotContain(2001, nros);
            }
        }

        [Fact]
        public async Task GoingOfflineStopsSynchronizationAndGoingOnlineResumesIt()
        {
            var user = await SignIn();
            var service = Container.Resolve<ISynchronizationService>();
            var monitor = Container.Resolve<ITelreRexServiceStatusMonitor>();
            var notifications = Container.Resolve<ISynchronizationNotificationsService>();
            var unitOfWorkFactory = Container.Resolve<IUnitOfWorkFactory>();

            Action goOffline = monitor.GoOffline;
            notifications.SynchronizationStarted += goOffline;
            await Synchronize(() => service.EnqueueFullSynchronization(false));
            notifications.SynchronizationStarted -= goOffline;

            Assert.False(monitor.IsOnline);
            using (var uow = unitOfWorkFactory.CreateReadOnly())
            {
                Assert.Empty(uow.HistoryRepository.GetAll(user.Id));
            }

            await monitor.GoOnline();

            Assert.True(monitor.IsOnline);
            Assert.True(monitor.CanAccessApiServices);
            Assert.True(await Synchronize(service.EnqueueShortSynchronization));
            using (var uow = unitOfWorkFactory.CreateReadOnly())
            {
                Assert.Contains(1001, uow.HistoryRepository.GetAll(user.Id).Select(h => h.Document.Nro));
            }
        }

        [Fact]
        public async Task ADisposedSynchronizationServiceEndsItsRunAndNoLongerAnswersTheApp()
        {
            using var app = BuildAppContainer();
            await SignIn();
            await SignIn(app);
            app.Resolve<Infrastructure.Utils.IPC.IIpcService>().WaitForConnection(Timeout);

            // The tray's service in a scope of its own, so that it is disposed while the notifications live on;
            // after its first run, its queue goes on from an await.
            var serviceType = typeof(Logic.IoC).Assembly.GetType("QuaveRex.Logic.Synchronization.SynchronizationService");
            var scope = Container.BeginLifetimeScope(builder => builder.RegisterType(serviceType).As<ISynchronizationService>());
            var service = scope.Resolve<ISynchronizationService>();
            Assert.True(await Synchronize(service.EnqueueShortSynchronization));

            var notifications = Container.Resolve<ISynchronizationNotificationsService>();
            var started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var finished = false;
            var forced = false;
            notifications.SynchronizationStarted += () => started.TrySetResult(true);
            notifications.SynchronizationFinished += result => finished = true;
            notifications.SynchronizationForcedByUser += () => forced = true;
            service.EnqueueFullSynchronization(false);
            await started.Task.WaitAsync(Timeout);
            await Task.Run(scope.Dispose).WaitAsync(Timeout);
            Assert.True(finished);

            app.Resolve<ISynchronizationService>().EnqueueFullSynchronization(true);
            await Task.Delay(TimeSpan.FromSeconds(2));
            Assert.False(forced);
        }

        [Fact]
        public async Task TheAppAsksTheTrayToSynchronizeAndMirrorsItsProgress()
        {
            using var app = BuildAppContainer();
            var user = await SignIn();
            Container.Resolve<ISynchronizationService>();
            await SignIn(app);
            app.Resolve<Infrastructure.Utils.IPC.IIpcService>().WaitForConnection(Timeout);
            var appNotifications = app.Resolve<ISynchronizationNotificationsService>();
            var started = false;
            var finished = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            appNotifications.SynchronizationStateChanged += state => started |= state?.Stage == SynchronizationStage.NewDocuments;
            appNotifications.SynchronizationFinished += finished.SetResult;

            app.Resolve<ISynchronizationService>().EnqueueFullSynchronization(true);

            Assert.True(await finished.Task.WaitAsync(Timeout));
            Assert.True(started);
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().CreateReadOnly())
            {
                Assert.Contains(1001, uow.HistoryRepository.GetAll(user.Id).Select(h => h.Document.Nro));
            }
        }

        private static void ClearHistory(IUnitOfWorkFactory unitOfWorkFactory, long userId)
        {
            using (var uow = unitOfWorkFactory.Create())
            {
                uow.HistoryRepository.DeleteAll(userId);
                uow.Commit();
            }
        }
    }
}
