/*
 * Placeholder ILoginViewModel with settable properties and no behaviour. It starts with the main
 * page visible and not busy, and OnFinish always returns false. Its IDataErrorInfo indexer reports
 * a fixed error for Email and none for any other property, so a bound form shows the Email field
 * in its error state.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;

namespace QuaveRex.Logic.ViewModels.Design.Login
{
    public class LoginViewModel : ILoginViewModel, IDataErrorInfo
    {
        public string Email {get;set;}

        public string Password { get; set; }

        public bool ShouldRememberUserCredentials{get;set;}

        public INetworkViewModel Network { get; set; }

        public IUpdatesViewModel Updates { get; set; }

        /// <summary>
        /// SytatiaButton, EnableApiVersionSwitchingCommand, IsApiVersionSwitchingEnabled and Error
        /// have no setter or initializer, so they stay null or false.
        /// </summary>
        public ISytatiaButtonViewModel SytatiaButton { get;}

        public bool IsBusy { get; private set; }

        public bool IsMainPageVisible { get; private set; }

        public bool ShouldUsePreproductionApi { get; set; }

        public bool ShouldDisableBorg { get; set; }

        public bool IsApiVersionSwitchingEnabled { get; }

        public ICommand LoginCommand { get; set; }

        public ICommand EnableApiVersionSwitchingCommand { get; }

        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; set; }
        public event Action Finished;

        public LoginViewModel()
        {
            IsMainPageVisible = true;
            IsBusy = false;
        } 

        public bool OnFinish()
        {
            return false;
        }

        public void Initialize()
        {
        }

        public void SetParams(object @params)
        {
        }

        /// <summary>
        /// The message does not depend on the Email value; an empty address and a well-formed one
        /// get it alike.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (propertyName == nameof(Email))
                {
                    return "Not valid email";
                }

                return null;
            }
        }

        public string Error { get; }
    }
}
