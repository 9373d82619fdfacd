// Stand-in for MvvmLight's GalaSoft.MvvmLight.Messaging.IMessenger (the package is not served here): only the members QuaveRex calls.
using System;

namespace GalaSoft.MvvmLight.Messaging
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);

        void Send<TMessage>(TMessage message);

        void Unregister(object recipient);

        void Unregister<TMessage>(object recipient, Action<TMessage> action);
    }
}
