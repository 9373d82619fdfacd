/*
 * Wraps one view-model state object, fixed at construction because State has no setter.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;

namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class PersistStateMessage
    {
        public ViewModelStateBase State { get; }
        
        public PersistStateMessage(ViewModelStateBase state)
        {
            State = state;
        }
    }
}
