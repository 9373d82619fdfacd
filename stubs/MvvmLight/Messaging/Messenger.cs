// Stand-in for MvvmLight's GalaSoft.MvvmLight.Messaging.Messenger (the package is not served here):
// synchronous delivery to the recipients registered for the exact message type, recipients held weakly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger : IMessenger
    {
        private readonly List<(WeakReference Recipient, Type MessageType, Delegate Action)> _registrations = new List<(WeakReference, Type, Delegate)>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
            {
                _registrations.Add((new WeakReference(recipient), typeof(TMessage), action));
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Delegate> actions;
            lock (_registrations)
            {
                _registrations.RemoveAll(r => !r.Recipient.IsAlive);
                actions = _registrations.Where(r => r.MessageType == typeof(TMessage)).Select(r => r.Action).ToList();
            }

            foreach (var action in actions)
            {
                ((Action<TMessage>)action)(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (_registrations)
            {
                _registrations.RemoveAll(r => r.Recipient.Target == recipient);
            }
        }

        public void Unregister<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
            {
                _registrations.RemoveAll(r => r.Recipient.Target == recipient && r.MessageType == typeof(TMessage) && (action == null || r.Action.Equals(action)));
            }
        }
    }
}
