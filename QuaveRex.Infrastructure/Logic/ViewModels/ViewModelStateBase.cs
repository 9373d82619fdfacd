/*
 * Abstract base for state objects that records a settable target view-model Type.
 */
using System;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    public abstract class ViewModelStateBase
    {
        public Type TargetViewModelType { get; set; }
    }
}
