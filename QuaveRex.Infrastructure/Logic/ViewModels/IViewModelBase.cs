using System;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    /// <summary>
    /// SetParams takes object, so each implementation must cast it to the type it expects, and a
    /// wrong type only fails at run time. OnFinish may return false to keep the view model in view;
    /// IsFinished and Finished report completion.
    /// </summary>
    public interface IViewModelBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether validation errors is checked.
        /// </summary>
        bool IsValidationEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether the ViewModel has completed its job and can be removed from view.
        /// </summary>
        bool IsFinished { get; }

        /// <summary>
        /// Occurs when ViewModel is finished and can be removed from view.
        /// </summary>
        event Action Finished;

        /// <summary>
        /// Initializes ViewModel with its needed params before it is displayed in the view.
        /// </summary>
        /// <param name="params">Params that ViewModel should use for initialization.</param>
        void SetParams(object @params);

        /// <summary>
        /// Called before ViewModel will be displayed.
        /// </summary>
        void Initialize();

        /// <summary>
        /// This method is invoked before ViewModel is removed from view.
        /// If ViewModel is not ready to be removed from view, it will resist and return false.
        /// If it is ready, it will return true.
        /// </summary>
        /// <returns>True if ViewModel is ready to be removed from view, otherwise false.</returns>
        bool OnFinish();
    }
}
