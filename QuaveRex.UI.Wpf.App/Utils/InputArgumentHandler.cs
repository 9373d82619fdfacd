using System;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.UI.Wpf.Common.Utils;
using QuaveRex.Utils.Windows.Pipes;

namespace QuaveRex.UI.Wpf.App.Utils
{
    /// <summary>
    /// Keeps the application single-instance: a second start passes its arguments (-nro N -version V) to the running
    /// instance, which brings its window forward and opens the document.
    /// </summary>
    internal class InputArgumentHandler : IDisposable
    {
        private readonly IPipeServer _pipeServer;
        private readonly IPipeClient _pipeClient;
        private readonly ILogger _logger;
        private readonly string _instanceName;
        private Mutex _instanceMutex;

        public DocumentIdentifier DocumentToOpen { get; private set; }

        public InputArgumentHandler(IPipeServer pipeServer, IPipeClient pipeClient, ISystemUser systemUser, IRuntimeInfo runtimeInfo,
            ILoggerFactory loggerFactory)
        {
            _pipeServer = pipeServer;
            _pipeClient = pipeClient;
            _logger = loggerFactory.Create(GetType());
            _instanceName = $"{Consts.Guid}_{systemUser.Id}_{runtimeInfo.Name}";
        }

        /// <summary>
        /// Returns true when this is the first instance; otherwise passes the arguments to the first instance.
        /// </summary>
        public bool Handle(string[] arguments)
        {
            _instanceMutex = new Mutex(false, _instanceName, out var isFirstInstance);

            if (!isFirstInstance)
            {
                _logger.Info("Application is already running, passing arguments to the first instance.");
                _pipeClient.PassArgumentsToFirstInstance(_instanceName, arguments);
                return false;
            }

            DocumentToOpen = ParseDocument(arguments);

            _pipeServer.ArgumentsReceived += OnArgumentsReceived;
            _pipeServer.Start(_instanceName);

            return true;
        }

        public void Dispose()
        {
            _pipeServer.ArgumentsReceived -= OnArgumentsReceived;
            _pipeServer.Dispose();
            _instanceMutex?.Dispose();
        }

        private void OnArgumentsReceived(string[] arguments)
        {
            var document = ParseDocument(arguments);

            Application.Current.Dispatcher.Invoke(() =>
            {
                Messenger.Default.Send(new FocusApplicationMessage());

                if (document != null)
                {
                    Messenger.Default.Send(new OpenDocumentMessage(document));
                }
            });
        }

        private static DocumentIdentifier ParseDocument(string[] arguments)
        {
            var nro = GetArgumentValue(arguments, ArgumentType.DocumentNro);
            var version = GetArgumentValue(arguments, ArgumentType.DocumentVersion);

            if (nro == null || version == null)
            {
                return null;
            }

            return new DocumentIdentifier
            {
                Nro = nro.Value,
                Version = version.Value
            };
        }

        private static long? GetArgumentValue(string[] arguments, ArgumentType argumentType)
        {
            var index = Array.IndexOf(arguments, argumentType.GetDescription());

            if (index < 0 || index + 1 >= arguments.Length || !long.TryParse(arguments[index + 1], out var value))
            {
                return null;
            }

            return value;
        }
    }
}
