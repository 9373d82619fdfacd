/*
 * Provides typed publish/subscribe over a named pipe. SendMessage serializes any object to JSON
 * and wraps it with its full type name, and subclasses hand received wrappers to
 * HandleIncomingMessage. An incoming message is only deserialized when its type name matches a
 * type some handler was registered for, so registration also decides what can be received.
 * Handlers run through Post on the SynchronizationContext captured at construction, and each
 * handler's exceptions are logged instead of propagated. The pipe name embeds the user id, so the
 * server and client of one user meet on the same pipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.IPC;
using Newtonsoft.Json;

namespace QuaveRex.Utils.Windows.IPC
{
    public abstract class NamedPipeIpcServiceBase : IIpcService
    {
        private readonly ISystemUser _systemUser;
        /// <summary>
        /// Handlers are keyed by exact message type. Every access takes a lock on this dictionary,
        /// because registration and incoming messages can arrive on different threads.
        /// </summary>
        private readonly Dictionary<Type, List<MessageHandlerBase>> _messageHandlers = new Dictionary<Type, List<MessageHandlerBase>>();

        protected readonly string IpcNamedPipeName;
        protected readonly ILogger Logger;
        protected SynchronizationContext SynchronizationContext;

        protected NamedPipeIpcServiceBase(ILoggerFactory loggerFactory, ISystemUser systemUser)
        {
            Logger = loggerFactory.Create(GetType());
            // Captured from the constructing thread. If that thread has no current context, this
            // is null, the Post in NotifyHandlers throws, and that exception is logged with no
            // handler run.
            SynchronizationContext = SynchronizationContext.Current;
            _systemUser = systemUser;

            // Set in the base constructor, so subclass constructors, which run afterwards, can
            // already use it.
            IpcNamedPipeName = GetPipeName();
        }

        public void SendMessage(object message)
        {
            Logger.Debug($"Sending message of type: {message.GetType().Name}");

            // FullName is the key that the receiver's GetTypeByName matches, so both sides must
            // have a type with the same namespace and name.
            SendWrappedMessage(new NamedPipeIpcMessageWrapper
            {
                SerializedMessage = JsonConvert.SerializeObject(message),
                TargetTypeName = message.GetType().FullName
            });
        }

        public abstract void WaitForConnection(TimeSpan timeout);

        public void RegisterHandler<T>(object recipient, Action<T> handler)
        {
            Type type = typeof (T);

            lock (_messageHandlers)
            {
                if (!_messageHandlers.ContainsKey(type))
                    _messageHandlers.Add(type, new List<MessageHandlerBase>());

                // A recipient can hold only one handler per type; a second registration for the
                // same pair throws. Recipients are compared by reference.
                if (_messageHandlers[type].Any(messageHandler => messageHandler.Recipient == recipient))
                    throw new InvalidOperationException($"This recipent is already registered for {type.Name}.");

                _messageHandlers[type].Add(new MessageHandler<T>(recipient, handler));
            }

            Logger.Debug($"Registered message handler for type: {type.Name}.");
        }

        public void UnregisterHandler(object recipient)
        {
            lock (_messageHandlers)
            {
                foreach (List<MessageHandlerBase> handlers in _messageHandlers.Values)
                {
                    // The recipient is removed from every type, but the emptied lists stay in the
                    // dictionary. Such a type is still recognized and deserialized, and then
                    // dispatched to an empty list.
                    handlers.RemoveAll(handler => handler.Recipient == recipient);
                }
            }

            Logger.Debug($"Unregistered message handler.");
        }

        public abstract void SendWrappedMessage(NamedPipeIpcMessageWrapper messageWrapper);
        public abstract void Dispose();

        protected void HandleIncomingMessage(NamedPipeIpcMessageWrapper messageWrapper)
        {
            // The type is looked up only among registered types, never through general type
            // loading.
            Type targetType = GetTypeByName(messageWrapper.TargetTypeName);

            if (targetType == null)
            {
                Logger.Debug($"Received message of unhandled type: {messageWrapper.TargetTypeName}");
                return;
            }

            // JSON errors thrown here are not caught in this method and reach the subclass code
            // that called it.
            object deserializedObject = JsonConvert.DeserializeObject(messageWrapper.SerializedMessage, targetType);

            NotifyHandlers(deserializedObject);
        }

        private void NotifyHandlers(object message)
        {
            Type messageType = message.GetType();

            Logger.Debug($"Received message of type: {messageType.Name}");

            // Checked before posting, so no work is queued for a type that has no entry.
            lock (_messageHandlers)
            {
                if (!_messageHandlers.ContainsKey(messageType))
                    return;
            }

            // This try covers only queuing the work. The handlers run later on the context's
            // thread, so their exceptions are caught in InvokeHandlers instead.
            try
            {
                SynchronizationContext.Post(delegate
                {
                    List<MessageHandlerBase> handlers;
                    lock (_messageHandlers)
                    {
                        // The copy is taken under the lock, so handlers can register or unregister
                        // during invocation without changing the list being iterated.
                        handlers = _messageHandlers[messageType].ToList();
                    }

                    InvokeHandlers(handlers, message);
                }, null);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, $"Error invoking message handler for message of type {messageType.Name}:\n");
            }
        }

        private void InvokeHandlers(List<MessageHandlerBase> handlers, object message)
        {
            foreach (MessageHandlerBase handler in handlers)
            {
                try
                {
                    // Each handler has its own try, so one that throws does not stop the rest.
                    handler.Invoke(message);
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, $"Error invoking message handler for message of type {message.GetType().Name}:\n");
                }
            }
        }

        private Type GetTypeByName(string name)
        {
            lock (_messageHandlers)
            {
                // Linear search by full name over a snapshot of the registered types.
                return _messageHandlers.Keys.ToList()
                    .FirstOrDefault(type => type.FullName == name);
            }
        }

        protected string GetPipeName()
        {
            return $"{Consts.Guid}_{_systemUser.Id}_ipc";
        }

        /// <summary>
        /// Non-generic base, so a single list can hold handlers for different T.
        /// </summary>
        private abstract class MessageHandlerBase
        {
            public abstract void Invoke(object message);
            public object Recipient { get; set; }
        }

        private class MessageHandler<T> : MessageHandlerBase
        {
            public Action<T> Handler { private get; set; }

            public MessageHandler(object recipient, Action<T> handler)
            {
                Recipient = recipient;
                Handler = handler;
            }

            public override void Invoke(object message)
            {
                // The cast holds because a message is only dispatched to the list stored under its
                // deserialized type, which is this T.
                Handler((T)message);
            }
        }
    }
}
