/*
 * Shell view model for the main window. It exposes the nested network, updates, button,
 * synchronization and options view models, and it turns document-open and filter requests into
 * navigation. It keeps a stack of persisted view states for back navigation. SetParams is expected
 * before Initialize, because Initialize registers the OpenDocumentMessage handler and then sends
 * the startup document through that same message. The state-message handlers are registered in the
 * constructor, while OnFinish removes only the user-context handler and the open-document
 * registration.
 */
using System;
using System.Windows.Input;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;
using System.Collections.Generic;

namespace QuaveRex.Logic.ViewModels.MainWindow
{
    public class MainWindowViewModel : ViewModelBase, IMainWindowViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IUserContext _userContext;
        /// <summary>
        /// The top of the stack is the state currently shown; the entries beneath it are the back
        /// history.
        /// </summary>
        private readonly Stack<ViewModelStateBase> _persistedStates;

        /// <summary>
        /// Set only when SetParams receives MainWindowParams, and read by OpenStartupDocument
        /// during Initialize.
        /// </summary>
        private DocumentIdentifier _documentToOpen;
        private string _filterPhrase;
        private IViewModelBase _activeChildViewModel;

        public INetworkViewModel Network { get; }

        public IUpdatesViewModel Updates { get; }

        public ISytatiaButtonViewModel SytatiaButton { get; }

        public ISynchronizationViewModel Synchronization { get; }

        public IOptionsViewModel Options { get; }

        public IViewModelBase ActiveChildViewModel
        {
            get => _activeChildViewModel;
            set => SetPropertyValue(ref _activeChildViewModel, value);
        }

        public ICommand NavigateToDocumentsCommand { get; }

        public ICommand SetFilterPhraseCommand { get; }

        public ICommand RestorePreviousStateCommand { get; }

        public MainWindowViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            INavigationService navigationService,
            IUserContext userContext,
            INetworkViewModel networkViewModel,
            IUpdatesViewModel updatesViewModel,
            ISytatiaButtonViewModel sytatiaButtonViewModel,
            ISynchronizationViewModel synchronizationViewModel,
            IOptionsViewModel options
            ) : base(loggerFactory, unitOfWorkFactory)
        {
            _navigationService = navigationService;
            _userContext = userContext;
            _persistedStates = new Stack<ViewModelStateBase>();
            Options = options;

            Network = networkViewModel;
            Updates = updatesViewModel;
            SytatiaButton = sytatiaButtonViewModel;
            Synchronization = synchronizationViewModel;

            NavigateToDocumentsCommand = new RelayCommand(NavigateToDocuments);
            SetFilterPhraseCommand = new RelayCommand<string>(SetFilterPhrase);
            // Back is enabled only with at least two states, because the top entry is the current
            // view and is never popped as the last one.
            RestorePreviousStateCommand = new RelayCommand(NavigateToPreviousState, () => _persistedStates.Count > 1);

            RegisterMessageHandlers();
        }

        public override void SetParams(object @params)
        {
            // Other parameter types are ignored and leave any earlier startup document in place.
            // DocumentToOpen must be non-null here.
            if (@params is MainWindowParams mainWindowParams)
            {
                _documentToOpen = new DocumentIdentifier
                {
                    Nro = mainWindowParams.DocumentToOpen.Nro,
                    Version = mainWindowParams.DocumentToOpen.Version,
                };
            }
        }

        public override void Initialize()
        {
            _userContext.ContextChanged += NavigateToLoginIfUserLoggedOut;
            // Registered before OpenStartupDocument runs, so the startup message sent there
            // reaches OpenDocument.
            Messenger.Register<OpenDocumentMessage>(this, OpenDocument);

            InitializeNestedViewModels();

            OpenStartupDocument();
        }

        public override bool OnFinish()
        {
            FinishNestedViewModels();

            _userContext.ContextChanged -= NavigateToLoginIfUserLoggedOut;
            Messenger.Unregister<OpenDocumentMessage>(this, OpenDocument);

            return true;
        }

        private void NavigateToDocuments() => _navigationService.NavigateToView<IDocumentsViewModel>();

        private void SetFilterPhrase(string phrase)
        {
            _filterPhrase = phrase;

            // Navigation is requested before the message is sent, so the filter is broadcast after
            // the documents view has been asked to show.
            if (!_navigationService.IsCurrentlyActive<IDocumentsViewModel>())
            {
                NavigateToDocuments();
            }

            Messenger.Send(new FilterDocumentsMessage(_filterPhrase));
        }

        private void NavigateToLoginIfUserLoggedOut(UserContextChangeType changeType)
        {
            if (changeType == UserContextChangeType.SignedOut)
            {
                // Detaches first, so later context changes no longer reach this handler once
                // logout handling has started.
                _userContext.ContextChanged -= NavigateToLoginIfUserLoggedOut;
                _navigationService.NavigateToView<ILoginViewModel>();
                Finish();
            }
        }

        private void OpenDocument(OpenDocumentMessage documentMessage)
        {
            // The third argument is always null here; IsTableOfContentsHit is passed through
            // unchanged.
            _navigationService.NavigateToView<IDocumentBrowserViewModel>(
                new DocumentBrowserParams(documentMessage.Document.Nro, documentMessage.Document.Version, null, documentMessage.IsTableOfContentsHit));
        }

        private void OpenStartupDocument()
        {
            if (_documentToOpen != null)
            {
                // A new identifier is sent, so the stored one is not handed to message receivers.
                var documentIdentifier = new DocumentIdentifier
                {
                    Nro = _documentToOpen.Nro,
                    Version = _documentToOpen.Version,
                };
                Messenger.Send(new OpenDocumentMessage(documentIdentifier, false));
            }
        }

        private void NavigateToPreviousState()
        {
            // Repeats the command's CanExecute condition, so direct calls keep at least one state
            // on the stack.
            if (_persistedStates.Count <= 1) return;

            // Example: with stack A, B, C and C on top, C is popped and B is restored, but B stays
            // on the stack as the new current state.
            _persistedStates.Pop();

            RestoreState(_persistedStates.Peek());
        }

        private void RestoreState(ViewModelStateBase state)
        {
            SendClearNotificationMessage();

            // When the target view is already active, the current child is given the state and
            // re-initialized instead of navigating to the view again.
            if (_navigationService.IsCurrentlyActive(state.TargetViewModelType))
            {
                ActiveChildViewModel.SetParams(state);
                ActiveChildViewModel.Initialize();
            }
            else
            {
                _navigationService.NavigateToView(state.TargetViewModelType, state);
            }
        }

        private void RegisterMessageHandlers()
        {
            Messenger.Register<PersistStateMessage>(this, msg =>
            {
                // Each persisted state becomes the new top, which is the current state for the
                // back command.
                _persistedStates.Push(msg.State);
                SendClearNotificationMessage();
            });

            Messenger.Register<ClearPreviousStatesMessage>(this, msg =>
            {
                // Drops all history, so the back command stays disabled until two states are
                // pushed again.
                _persistedStates.Clear();
            });
        }

        private void SendClearNotificationMessage()
        {
            Messenger.Send(new ClearNotificationMessage());
        }
    }
}
