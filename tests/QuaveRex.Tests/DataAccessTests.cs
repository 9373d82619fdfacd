using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using Xunit;

namespace QuaveRex.Tests
{
    // The database as SqliteInitializer creates it and SqliteUnitOfWorkFactory opens it, in a temporary folder.
    public class DataAccessTests : IDisposable
    {
        private readonly TestDoubles _files = new TestDoubles();
        private readonly IUnitOfWorkFactory _factory;

        public DataAccessTests()
        {
            new SqliteInitializer(_files).Initialize();
            _factory = new SqliteUnitOfWorkFactory(_files);
        }

        public void Dispose() => _files.Dispose();

        [Fact]
        public void TheDatabaseIsEncryptedAndMigratedAndAFileWithAnotherKeyIsDeleted()
        {
            var header = File.ReadAllBytes(_files.GetFilePath(FileStorage.UserProfile, "andromeda.db")).Take(15);
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(header.ToArray()));
            new SqliteInitializer(_files).Initialize();
            using (var uow = _factory.CreateReadOnly())
            {
                Assert.Equal("http://127.0.0.1:5080/api/", uow.GlobalSettingRepository.GetByKey("TelreRexPath").Value);
            }

            using var other = new TestDoubles();
            var path = other.GetFilePath(FileStorage.UserProfile, "andromeda.db");
            using (var connection = new SQLiteConnection($"Data Source={path};Password=another key"))
            {
                connection.Open();
                new SQLiteCommand("create table [Version] ([Version] INTEGER)", connection).ExecuteNonQuery();
            }

            var exception = Assert.Throws<SQLiteException>(() => new SqliteInitializer(other).Initialize());
            Assert.Equal(SQLiteErrorCode.NotADb, exception.ResultCode);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ADocumentWithContentTableOfContentsHistoryAndThesisIsReadBackByNroAndVersion()
        {
            using (var uow = _factory.Create())
            {
                var document = SaveDocument(uow, 7, 2, null);
                document.Content = "<p>act</p>";
                document.TableOfContents = new TableOfContents { Checksum = "c7", Contents = "toc", DefaultFragmentId = 3 };
                document.DocumentHistory = new DocumentHistory { DocumentNro = 7, Content = "history" };
                uow.DocumentRepository.SaveContent(document);
                uow.TableOfContentsRepository.Save(document.TableOfContents);
                uow.DocumentRepository.SaveTableOfContents(document);
                uow.DocumentHistoryRepository.Save(document.DocumentHistory);
                uow.DocumentRepository.SaveDocumentHistory(document);
                uow.ThesisRepository.Save(new Thesis { Nro = 70, Version = 1, Content = "thesis", Document = document });
                uow.Commit();
            }

            using (var uow = _factory.CreateReadOnly())
            {
                var document = uow.DocumentRepository.GetByNroAndVersion(7, 2);
                Assert.Equal(("Document 7", new DateTime(2020, 1, 7)), (document.Title, document.EffectiveDate.Value));
                Assert.Equal(("toc", 3L), (document.TableOfContents.Contents, document.TableOfContents.DefaultFragmentId.Value));
                Assert.Equal("<p>act</p>", uow.DocumentRepository.GetContentById(document.Id));
                Assert.True(uow.DocumentRepository.HasContent(7, 2) && uow.DocumentRepository.HasHistory(document.Id));
                Assert.True(uow.DocumentRepository.DoesDocumentExist(7, 2));
                Assert.False(uow.DocumentRepository.DoesDocumentExist(7, 3));
                Assert.Equal("history", uow.DocumentHistoryRepository.GetByDocumentNro(7).Content);
                Assert.Equal("thesis", uow.ThesisRepository.GetAllByDocumentId(document.Id).Single().Content);
            }
        }

        [Fact]
        public void HistoryAndBriefcaseAreListedPerUserAndTheRestAreOrphansOnceOld()
        {
            var anna = new User { Login = "anna" };
            var ben = new User { Login = "ben" };
            Document act;
            using (var uow = _factory.Create())
            {
                uow.UserRepository.Save(anna);
                uow.UserRepository.Save(ben);
                act = SaveDocument(uow, 1, 1, null);
                var judgement = SaveDocument(uow, 2, 1, null);
                uow.DocumentRepository.SaveContent(judgement.Id, "<p>judgement</p>");
                uow.HistoryRepository.Save(new History { Date = DateTime.UtcNow.AddDays(-1), DocumentSipUrl = "sip/1", User = anna, Document = act });
                uow.HistoryRepository.Save(new History { Date = DateTime.UtcNow, DocumentSipUrl = "sip/2", User = anna, Document = judgement });
                uow.BriefcaseRepository.Save(new Briefcase { Nro = 2, Version = 1, Date = DateTime.UtcNow, Folders = "a<>b", User = ben, Document = judgement });
                SaveDocument(uow, 3, 1, DateTime.UtcNow);
                SaveDocument(uow, 4, 1, DateTime.UtcNow.AddDays(-40));
                SaveDocument(uow, 5, 1, null);
                uow.Commit();
            }

            using (var uow = _factory.CreateReadOnly())
            {
                Assert.Equal(new long[] { 2, 1 }, uow.HistoryRepository.GetAll(anna.Id).Select(h => h.Document.Nro));
                Assert.True(uow.HistoryRepository.GetNewestByUser(anna.Id, 1).Single().IsAvailable);
                Assert.Equal("sip/1", uow.HistoryRepository.GetSipUrlByUserAndDocument(anna.Id, act.Id));
                Assert.Empty(uow.HistoryRepository.GetAllBasicData(ben.Id));
                Assert.Empty(uow.BriefcaseRepository.GetAll(anna.Id));
                var briefcase = uow.BriefcaseRepository.GetAllBasicData(ben.Id).Single();
                Assert.Equal(("a<>b", 2L), (briefcase.Folders, briefcase.Document.Nro));
                Assert.True(uow.BriefcaseRepository.GetAll(ben.Id).Single().IsAvailable);
                Assert.Equal(new long[] { 4, 5 }, uow.DocumentRepository.GetOrphansNro(DateTime.UtcNow.AddDays(-30)).Select(d => d.Nro).OrderBy(n => n));
            }

            // Reopening a document saves its existing entry with the new date and SIP URL.
            using (var uow = _factory.Create())
            {
                var reopened = uow.HistoryRepository.GetAll(anna.Id).Single(h => h.Document.Nro == 1);
                reopened.Date = DateTime.UtcNow.AddMinutes(1);
                reopened.DocumentSipUrl = "sip/1b";
                uow.HistoryRepository.Save(reopened);
                uow.Commit();
            }

            using (var uow = _factory.CreateReadOnly())
            {
                Assert.Equal(new long[] { 1, 2 }, uow.HistoryRepository.GetAll(anna.Id).Select(h => h.Document.Nro));
                Assert.Equal("sip/1b", uow.HistoryRepository.GetSipUrlByUserAndDocument(anna.Id, act.Id));
            }
        }

        [Fact]
        public void SettingsRoundTripWithDefaults()
        {
            var user = new User { Login = "anna" };
            using (var uow = _factory.Create())
            {
                uow.UserRepository.Save(user);
                uow.Commit();
            }

            var builder = new ContainerBuilder();
            DataAccess.Sqlite.IoC.Configure(builder);
            Common.IoC.Configure(builder);
            builder.RegisterInstance(_files).AsImplementedInterfaces().ExternallyOwned();
            builder.RegisterInstance(new TestUserContext { User = user }).AsImplementedInterfaces();
            using var container = builder.Build();
            var userSettings = container.Resolve<IUserSettingsManager>();
            var globalSettings = container.Resolve<IGlobalSettingsManager>();

            Assert.Equal(12, userSettings.Get(SettingKey.User.UserPreferredFontSize, (byte)12));
            Assert.Equal(12, userSettings.Get<byte>(SettingKey.User.UserPreferredFontSize));
            userSettings.Set(SettingKey.User.UserPreferredFontSize, (byte)16);
            userSettings.Set(SettingKey.User.LastFullSynchronizationDate, 638000000000000000L);
            Assert.Equal(16, userSettings.Get<byte>(SettingKey.User.UserPreferredFontSize));
            Assert.Equal(638000000000000000L, userSettings.Get<long>(SettingKey.User.LastFullSynchronizationDate));

            Assert.Equal("http://127.0.0.1:5080/api/", globalSettings.Get<string>(SettingKey.TelreRexPath));
            Assert.False(globalSettings.Get<bool>(SettingKey.Global.PriorityETermsDisabeld));
            Assert.Equal(15, globalSettings.Get(SettingKey.Global.FullSynchronizationInterval, 60));
            Assert.Null(globalSettings.Get<string>(SettingKey.Global.SsoSytatiaPlatformUrl));
            globalSettings.Set(SettingKey.Global.FullSynchronizationInterval, 30);
            Assert.Equal(30, globalSettings.Get<int>(SettingKey.Global.FullSynchronizationInterval));
        }

        [Fact]
        public void AUnitOfWorkThatCannotOpenTheDatabaseDoesNotBreakTheThreadsNextOne()
        {
            var missing = new TestDoubles();
            missing.Dispose();
            Assert.Throws<SQLiteException>(() => new SqliteUnitOfWorkFactory(missing).Create());

            using (var uow = _factory.CreateReadOnly())
            {
                Assert.NotNull(uow.GlobalSettingRepository.GetByKey("TelreRexPath"));
            }
        }

        private static Document SaveDocument(IUnitOfWork uow, long nro, long version, DateTime? viewDate)
        {
            var document = new Document { Nro = nro, Version = version, Title = $"Document {nro}", EffectiveDate = new DateTime(2020, 1, (int)nro), ViewDate = viewDate };
            uow.DocumentRepository.Save(document);
            uow.DocumentRepository.SaveViewDate(document);
            return document;
        }

        private class TestUserContext : IUserContext
        {
            public User User { get; set; }
            public Session Session => null;

            public event Action<UserContextChangeType> ContextChanged { add { } remove { } }

            public bool Restore() => true;
            public Task<UserContextResult> AutoLogIn() => Task.FromResult(UserContextResult.Success);
            public Task<UserContextResult> LogIn(string login, string password, bool rememberCredentials) => AutoLogIn();
            public void LogOut() { }
        }
    }
}
