using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions;
using Xunit;

namespace QuaveRex.Tests
{
    // View models (005) resolved from the parts joined as the desktop app joins them (its views and navigation left out:
    // the test doubles record the page navigated to), over documents the tray's synchronization stored from the stand-in,
    // behind the log-on. Act 1003 (stand-in data) holds a link to act 1001, a footnote and art(n)/par(n) units.
    [Collection("Logic")]
    public class ViewModelsTests : LogicStandInTests, IDisposable
    {
        private const long Act = 1003;

        private readonly Autofac.IContainer _app;

        public ViewModelsTests()
        {
            _app = BuildAppContainer(Logic.ViewModels.IoC.Configure);
        }

        [Fact]
        public void EveryViewModelResolvesFromTheContainer()
        {
            var viewModels = typeof(Logic.ViewModels.IoC).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(Logic.ViewModels.ViewModelBase).IsAssignableFrom(t))
                .SelectMany(t => t.GetInterfaces().Where(i => i != typeof(IViewModelBase) && typeof(IViewModelBase).IsAssignableFrom(i)))
                .ToList();

            Assert.NotEmpty(viewModels);
            Assert.All(viewModels, i => Assert.True(((IViewModelBase)_app.Resolve(i)).OnFinish()));
        }

        [Fact]
        public async Task TheListShowsHistoryAndBriefcaseFiltersAndSorts()
        {
            await SignInAndSynchronize();
            // The Q&A's content is not stored yet when the list opens.
            long qaId;
            string qaContent;
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().Create())
            {
                qaId = uow.DocumentRepository.GetByNroAndVersion(5001, 1).Id;
                qaContent = uow.DocumentRepository.GetContentById(qaId);
                uow.DocumentRepository.SaveContent(qaId, null);
                uow.Commit();
            }

            var documents = _app.Resolve<IDocumentsViewModel>();
            documents.Initialize();

            var all = documents.VisibleDocuments.ToList();
            Assert.Contains(all, d => d.Nro == 2001 && d.IsHistory && !d.IsBriefcase);
            Assert.Contains(all, d => d.Nro == 4001 && d.IsBriefcase && !d.IsHistory);
            Assert.Contains(all, d => d.Nro == 3001 && d.IsBriefcase && d.IsHistory);

            Messenger.Default.Send(new FilterDocumentsMessage("dz.u. 2022"));
            Assert.Equal(new long[] { Act }, documents.VisibleDocuments.Select(d => d.Nro));

            // Its content comes while the filter hides it.
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().Create())
            {
                uow.DocumentRepository.SaveContent(qaId, qaContent);
                uow.Commit();
            }

            _app.Resolve<ISynchronizationNotificationsService>().NotifyDocumentContentDownloaded(5001, 1);

            documents.FilterToHistorySectionDocumentsCommand.Execute(HistorySectionType.Older);
            Assert.Equal(all.Where(d => d.IsHistory).Select(d => d.Nro).OrderBy(n => n), documents.VisibleDocuments.Select(d => d.Nro).OrderBy(n => n));
            Assert.NotEmpty(documents.HistorySectionsDocuments[HistorySectionType.Older]);
            documents.FilterToHistorySectionDocumentsCommand.Execute(HistorySectionType.Today);
            Assert.Empty(documents.VisibleDocuments);

            Messenger.Default.Send(new FilterDocumentsMessage(""));
            Assert.True(documents.VisibleDocuments.Single(d => d.Nro == 5001).IsAvailable);
            var orders = new Dictionary<DocumentsSortingMode, Func<IEnumerable<DocumentModel>, IEnumerable<DocumentModel>>>
            {
                [DocumentsSortingMode.Default] = ds => ds.OrderByDescending(d => d.EntryDateTime),
                [DocumentsSortingMode.AlphabeticallyAscending] = ds => ds.OrderBy(d => d.Title),
                [DocumentsSortingMode.AlphabeticallyDescending] = ds => ds.OrderByDescending(d => d.Title),
                [DocumentsSortingMode.ByDateFromNewest] = ds => ds.OrderByDescending(d => d.DocumentDate),
                [DocumentsSortingMode.ByDateFromOldest] = ds => ds.OrderBy(d => d.DocumentDate),
            };
            foreach (DocumentsSortingMode mode in Enum.GetValues(typeof(DocumentsSortingMode)))
            {
                documents.SortingMode = mode;
                var visible = documents.VisibleDocuments.ToList();
                Assert.Equal(all.Count, visible.Count);
                Assert.Equal(orders[mode](visible).Select(d => d.Nro), visible.Select(d => d.Nro));
            }

            // Clearing the search phrase lists every document in the selected order.
            documents.SortingMode = DocumentsSortingMode.AlphabeticallyAscending;
            Messenger.Default.Send(new FilterDocumentsMessage("dz.u."));
            Messenger.Default.Send(new FilterDocumentsMessage(""));
            var cleared = documents.VisibleDocuments.ToList();
            Assert.Equal(all.Count, cleared.Count);
            Assert.Equal(orders[documents.SortingMode](cleared).Select(d => d.Nro), cleared.Select(d => d.Nro));

            documents.OnFinish();
        }

        [Fact]
        public async Task OpeningDocumentsGivesHtmlWithHeaderMetricsResolvedLinkFootnoteAndTheses()
        {
            await SignInAndSynchronize();
            var browser = await Open(Act, 1);

            Assert.Equal("Rozporządzenie w sprawie rejestru danych", browser.DocumentHeader.Title);
            Assert.StartsWith("Dz.U. 2022 poz. 5", browser.DocumentHeader.Signature);
            var html = XDocument.Parse(browser.Html);
            Assert.NotNull(html.Descendants().SingleOrDefault(e => e.Name.LocalName == "head"));
            var metrics = html.Descendants().Single(e => HasClass(e, "metrics"));
            Assert.Contains("In force from", metrics.Value);
            var link = html.Descendants().Single(e => (string)e.Attribute("data-type") == "Document");
            Assert.Equal("ustawy", link.Value);
            Assert.StartsWith("1001&", (string)link.Attribute("data-value"));
            var footnote = html.Descendants().Single(e => (string)e.Attribute("data-type") == "Tooltip");
            Assert.Equal("1", (string)footnote.Attribute("data-value"));

            browser.SetTooltipCommand.Execute("1");
            Assert.Contains("Administrator rejestru", browser.TooltipHtml);
            Assert.DoesNotContain("fn-lab", browser.TooltipHtml);

            // A judgement numbers only its theses with content; an act with no act effective date and a retroactive effect opens.
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().Create())
            {
                var judgement = uow.DocumentRepository.GetByNroAndVersion(3001, 1);
                uow.ThesisRepository.Save(new Thesis { Nro = 3100, Version = 1, Content = string.Empty, Document = judgement });
                var history = uow.DocumentHistoryRepository.GetByDocumentNro(1001);
                history.Content += ",{\"eventInfo\":{\"eventDate\":\"2019-12-01T00:00:00\",\"eventType\":\"RetroactiveEffect\"}}";
                uow.DocumentHistoryRepository.Save(history);
                uow.Commit();
            }

            var theses = XDocument.Parse((await Open(3001, 1)).Html).Descendants().Where(e => HasClass(e, "thesis-container"));
            Assert.Equal(new[] { "1", "2" }, theses.Select(e => e.Descendants().First(d => d.Name.LocalName == "span").Value.Trim().Split(' ').Last()));
            Assert.Contains("zasady ochrony danych osobowych.", XDocument.Parse((await Open(1001, 2)).Html).Root.Value);
        }

        [Fact]
        public async Task ContentsAndGoToNavigateToTheirElements()
        {
            await SignInAndSynchronize();
            var browser = await Open(Act, 1);
            var targets = new List<string>();
            Messenger.Default.Register<NavigateToElementMessage>(this, m => targets.Add(m.TargetElementId));
            try
            {
                var contents = browser.TableOfContents;
                Assert.True(contents.HasContents);
                var paragraph = contents.Elements.Single(e => e.HtmlId == "art(2)").Children.Single();
                contents.SetSelectedElementCommand.Execute(paragraph);
                Assert.Equal(new[] { "art(2)_par(1)" }, targets);

                var goTo = browser.GoToEditorialUnit;
                Assert.True(goTo.IsVisible);
                goTo.GoToEditorialUnitCommand.Execute("2");
                Assert.Equal("art(2)", targets.Last());
                Assert.Equal(string.Empty, ((IDataErrorInfo)goTo)[nameof(goTo.EditorialUnitNumber)]);

                goTo.GoToEditorialUnitCommand.Execute("9");
                Assert.Equal(2, targets.Count);
                Assert.Equal(Assets.Resources.DocumentBrowser.GoToInvalidEditorialUnitTooltip, ((IDataErrorInfo)goTo)[nameof(goTo.EditorialUnitNumber)]);
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public async Task CommentaryAndMonographContentsOpenTheirParts()
        {
            await SignIn();
            await SignIn(_app);
            Container.Resolve<IUserSettingsManager>().Set(SettingKey.User.ShouldFetchMissingCommentariesParts, true);
            Assert.True(await Synchronize(() => Container.Resolve<ISynchronizationService>().EnqueueFullSynchronization()));
            var opened = new List<long>();
            var targets = new List<string>();
            Messenger.Default.Register<OpenDocumentMessage>(this, m => opened.Add(m.Document.Nro));
            Messenger.Default.Register<NavigateToElementMessage>(this, m => targets.Add(m.TargetElementId));
            try
            {
                var commentary = (await Open(2001, 2)).TableOfContents;
                Assert.True(commentary.IsVisible);
                Assert.Equal(new[] { "Komentarz do art. 1", "Komentarz do art. 2" }, commentary.Elements.Select(e => e.Label));
                commentary.SetSelectedElementCommand.Execute(commentary.Elements.Single(e => e.Nro == 2002));
                Assert.Equal(new long[] { 2002 }, opened);

                var monograph = await Open(4001, 1);
                var chapter = monograph.TableOfContents.Elements.Single(e => e.Label == "Rozdział 2. Obowiązki");
                monograph.TableOfContents.SetSelectedElementCommand.Execute(chapter);
                Assert.Equal("13", targets.Last());
                Assert.Contains(XDocument.Parse(monograph.Html).Descendants(), e => (string)e.Attribute("id") == "13");
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public async Task SearchFindsThePhraseAcrossTheDocumentButNotInFootnotes()
        {
            await SignInAndSynchronize();
            var browser = await Open(Act, 1);
            browser.ExportSettings.IsInPrintPreviewMode = true;
            browser.ExportSettings.AreFootnotesIncluded = false;
            browser.ExportSettings.IsInPrintPreviewMode = false;

            var searcher = browser.TextSearcher;
            searcher.SearchPhrase = "REJESTR";
            searcher.SearchCommand.Execute(null);

            Assert.Equal(2, searcher.TotalResultsCount);
            var html = XDocument.Parse(browser.Html);
            Assert.Equal(2, html.Descendants().Count(e => HasClass(e, "search-result")));
            Assert.DoesNotContain(html.Descendants().Single(e => HasClass(e, "fn-cnt")).Descendants(), e => HasClass(e, "search-result"));

            // With the selection cleared, turning the highlight on selects no result.
            searcher.SelectedResultIndex = -1;
            searcher.IsHighlightEnabled = true;
            Assert.Null(searcher.SelectedResultId);

            // A phrase ending in a repeated digit, where the text repeats it once more just after the match.
            searcher.SearchPhrase = "100";
            searcher.SearchCommand.Execute(null);
            Assert.Equal(1, searcher.TotalResultsCount);
        }

        [Fact]
        public async Task FontAndContrastChangeTheStyleAndAreKeptForTheNextDocument()
        {
            await SignInAndSynchronize();
            var settings = (await Open(Act, 1)).ViewSettings;
            settings.FontSize = 16;
            settings.FontFamily = FontFamily.Verdana;
            settings.Contrast = Contrast.Normal;

            var next = await Open(1001, 2);
            var style = BodyStyle(next.Html);
            Assert.Contains("font-size: 16pt;", style);
            Assert.Contains("font-family: Verdana;", style);
            Assert.Contains("color: #333;", style);
            Assert.Equal(Contrast.Normal, next.ViewSettings.Contrast);

            next.ViewSettings.Contrast = Contrast.High;
            Assert.Contains("color: #000;", BodyStyle(next.Html));
        }

        [Fact]
        public async Task PrintPreviewHonoursTheExportOptions()
        {
            await SignInAndSynchronize();
            var browser = await Open(Act, 1);
            var export = browser.ExportSettings;
            browser.ViewSettings.FontSize = 14;
            export.AreMetricsIncluded = true;
            Assert.Contains("font-size: 14pt;", BodyStyle(browser.Html));

            export.IsInPrintPreviewMode = true;
            export.AreMetricsIncluded = false;
            export.AreFootnotesIncluded = false;
            export.FontSize = 10;
            var preview = XDocument.Parse(browser.Html);
            Assert.Contains("font-size: 10pt;", BodyStyle(browser.Html));
            Assert.True(HasClass(preview.Descendants().Single(e => HasClass(e, "metrics")), "hidden-print"));
            Assert.True(HasClass(preview.Descendants().Single(e => HasClass(e, "fn-cnt")), "hidden-print"));
            Assert.DoesNotContain(preview.Descendants(), e => e.Name.LocalName == "a");

            export.IsInPrintPreviewMode = false;
            Assert.Contains("font-size: 14pt;", BodyStyle(browser.Html));
            Assert.False(HasClass(XDocument.Parse(browser.Html).Descendants().Single(e => HasClass(e, "metrics")), "hidden-print"));
        }

        [Fact]
        public async Task VersionsListTheActHistory()
        {
            await SignInAndSynchronize();
            var browser = await Open(1001, 2);
            Assert.True(browser.IsVersioned);
            browser.ShowDocumentVersionsCommand.Execute(null);
            Assert.Equal("DocumentVersions", Doubles.CurrentPageKey);

            var versions = _app.Resolve<IDocumentVersionsViewModel>();
            versions.SetParams(new DocumentVersionsParams(1001, 2));
            versions.Initialize();

            Assert.True(versions.IsDocumentAct);
            Assert.Equal(new[] { 2023, 2020 }, versions.Versions.Select(v => v.Date.Year));
            Assert.Equal(new[] { DocumentVersionValidity.Actual, DocumentVersionValidity.Archive }, versions.Versions.Select(v => v.Validity));
            Assert.Contains(versions.Versions[0].Changes.SelectMany(c => c.ReferencedChangingDocuments), d => d.Nro == 1002 && d.EditorialUnit == "art_1");

            // An act whose history lies wholly in the future has no version in force yet: each one is waiting.
            using (var uow = Container.Resolve<IUnitOfWorkFactory>().Create())
            {
                var history = uow.DocumentHistoryRepository.GetByDocumentNro(Act);
                history.Content = history.Content.Replace("2022-", "2999-");
                uow.DocumentHistoryRepository.Save(history);
                uow.Commit();
            }

            versions.SetParams(new DocumentVersionsParams(Act, 1));
            versions.Initialize();
            Assert.Equal(new[] { DocumentVersionValidity.Waiting }, versions.Versions.Select(v => v.Validity));
            Assert.DoesNotContain(versions.Versions, v => v.IsActualLawState);
        }

        [Fact]
        public async Task OpeningTheOtherVersionOfAnActGivesThatVersionsText()
        {
            await SignInAndSynchronize();
            var versions = _app.Resolve<IDocumentVersionsViewModel>();
            versions.SetParams(new DocumentVersionsParams(1001, 2));
            versions.Initialize();
            var other = versions.Versions.Single(v => v.Date.Year == 2020).ReferencedDocumentVersion;
            Assert.True(other.IsAvailable);

            versions.OpenDocumentCommand.Execute(other);

            Assert.Equal("DocumentBrowser", Doubles.CurrentPageKey);
            var text = XDocument.Parse((await Open(other.Nro, other.Version)).Html).Root.Value;
            Assert.Contains("zasady ochrony danych.", text);
            Assert.DoesNotContain("osobowych", text);
        }

        [Fact]
        public async Task SytatiaButtonGoesThroughTheSignInRedirectToThePlatformPage()
        {
            await SignIn();
            await SignIn(_app);
            var button = _app.Resolve<ISytatiaButtonViewModel>();
            var address = (string)button.GetType().GetMethod("GetRedirectedUrl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, null);
            Assert.Contains("/borg/SeamlessAuth?productCode=SYTATIA&sessionId=S1&returnUrl=", address);

            using var client = new HttpClient();
            using var response = await client.GetAsync(address);

            Assert.Equal(Settings.Get<string>(SettingKey.Global.LexplatformUrl), response.RequestMessage.RequestUri.ToString());
            Assert.Contains("Sytatia", await response.Content.ReadAsStringAsync());
        }

        public new void Dispose()
        {
            _app.Dispose();
            base.Dispose();
        }

        private async Task SignInAndSynchronize()
        {
            await SignIn();
            await SignIn(_app);
            Assert.True(await Synchronize(() => Container.Resolve<ISynchronizationService>().EnqueueFullSynchronization()));
        }

        // As the document browser view does on navigation: parameters, then Initialize (which loads on a worker).
        private async Task<IDocumentBrowserViewModel> Open(long nro, long version)
        {
            var browser = _app.Resolve<IDocumentBrowserViewModel>();
            browser.SetParams(new DocumentBrowserParams(nro, version, null, false));
            browser.Initialize();
            var waited = TimeSpan.Zero;
            while (browser.IsBusy && waited < Timeout)
            {
                await Task.Delay(50);
                waited += TimeSpan.FromMilliseconds(50);
            }

            Assert.False(browser.IsBusy);
            return browser;
        }

        private static bool HasClass(XElement element, string name) =>
            ((string)element.Attribute("class") ?? string.Empty).Split(' ').Contains(name);

        private static string BodyStyle(string html) =>
            Regex.Match(XDocument.Parse(html).Descendants().First(e => e.Name.LocalName == "style").Value, @"body\s+{.*?}", RegexOptions.Singleline).Value;
    }
}
