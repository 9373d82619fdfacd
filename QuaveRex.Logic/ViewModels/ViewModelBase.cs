using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using QuaveRex.Assets.Resources;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Logic.Attributes;
using Autofac;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace QuaveRex.Logic.ViewModels
{
    /// <summary>
    /// The base of View Model.
    /// </summary>
    public abstract class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase, IViewModelBase, IDataErrorInfo
    {
        private const string ViewModelClassNameSuffix = "ViewModel";

        private const string ValidationAttributeClassNameSuffix = "Attribute";

        private const string ResourcesNamespace = "QuaveRex.Assets.Resources.";

        private const string ValidationErrorResourceNameFormat = "{0}_{1}_ValidationError";

        private const string SharedValidationErrorResourceNameFormat = "{0}_ValidationError";

        /// <summary>
        /// The map: (Property name) => (Property getter)
        /// </summary>
        private readonly Dictionary<string, Func<ViewModelBase, object>> _propertyGetters;

        /// <summary>
        /// The map: (Property name) => (List of property validators)
        /// </summary>
        private readonly Dictionary<string, List<ValidationAttribute>> _propertyValidators;

        /// <summary>
        /// The class with localized validation messages for this view model
        /// </summary>
        private readonly Type _viewModelResourceClass;

        /// <summary>
        /// Occurs when the View Model finishes its execution
        /// </summary>
        public event Action Finished;

        /// <summary>
        /// The logger
        /// </summary>
        protected readonly ILogger Logger;

        /// <summary>
        /// Gets the messenger controller
        /// </summary>
        protected IMessenger Messenger => GalaSoft.MvvmLight.Messaging.Messenger.Default;

        /// <summary>
        /// Unit of work factory
        /// </summary>
        protected readonly IUnitOfWorkFactory UnitOfWorkFactory;

        /// <summary>
        /// Gets or sets a value indicating whether the property
        /// <see cref="IsValid"/> should validate the properties
        /// that have at least one validation attribute.
        /// </summary>
        public bool IsValidationEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether the view model is valid
        /// </summary>
        /// <value>Value indicating whether the view model is valid</value>
        public bool IsValid =>
            !IsValidationEnabled
            || _propertyGetters.Keys.Select(p => this[p]).All(string.IsNullOrWhiteSpace);

        /// <summary>
        /// Gets the Error Textbox
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Gets a value indicating whether the View Model is finished
        /// </summary>
        public bool IsFinished
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets an error message for the property with the given name.
        /// </summary>
        /// <param name="propertyName">The name of the property whose error message to get.</param>
        /// <returns>The error message for the property. The default is an empty string ("").</returns>
        public virtual string this[string propertyName] => GetValidationMessage(propertyName);

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase"/> class.
        /// </summary>
        /// <param name="loggerFactory">The logger factory</param>
        protected ViewModelBase(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory)
        {
            Logger = loggerFactory.Create(GetType());
            UnitOfWorkFactory = unitOfWorkFactory;

            string viewModelName = GetType().Name.Replace(ViewModelClassNameSuffix, string.Empty);

            // View model resources are stored in Shared assembly
            var resourcesAssembly = typeof(Shared).Assembly;
            _viewModelResourceClass = resourcesAssembly.GetType(ResourcesNamespace + viewModelName);

            _propertyValidators = GetType().GetProperties()
                .Where(propertyInfo => GetPropertyValidationAttributes(propertyInfo).Any())
                .ToDictionary(
                    propertyInfo => propertyInfo.Name,
                    GetPropertyValidationAttributes);

            _propertyGetters = GetType().GetProperties()
                .Where(propertyInfo => _propertyValidators.ContainsKey(propertyInfo.Name))
                .ToDictionary(
                    propertyInfo => propertyInfo.Name,
                    GetPropertyGetter);
        }

        /// <summary>
        /// Method for setting the view model parameters.
        /// </summary>
        public virtual void SetParams(object @params)
        {
        }

        /// <summary>
        /// Method for Initializing the view model.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Method for finishing the view model.
        /// </summary>
        /// <returns>A value.</returns>
        public virtual bool OnFinish()
        {
            return true;
        }

        /// <summary>
        /// The method which is used to initialize all view models in public properties
        /// </summary>
        protected void InitializeNestedViewModels()
        {
            // We ignore inner view models with the IgnoreNestedInitializationAttribute
            // (if we take the MainViewModel as an example - we don't want to initialize MainWindowViewModel and
            // MainViewModel here, because we have a different mechanism for Initializing them, we only want to
            // initialize other inner view models grabbed from a shelf)
            var properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.PropertyType.IsAssignableTo<IViewModelBase>()).Select(x => x.GetValue(this) as IViewModelBase).Where(x => x != null).Where(x => !x.GetType().HasClassAttribute<IgnoreNestedInitializationAttribute>());
            foreach (var property in properties)
            {
                property.Initialize();
            }
        }

        /// <summary>
        /// The method which is used to finish all view models in public properties
        /// </summary>
        protected void FinishNestedViewModels()
        {
            // We ignore inner view models with the IgnoreNestedInitializationAttribute
            // (if we take the MainViewModel as an example - we don't want to finish MainWindowViewModel and MainViewModel here,
            // because we have a different mechanism for finishing them,
            // we only want to finish other inner view models grabbed from a shelf)
            var properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.PropertyType.IsAssignableTo<IViewModelBase>()).Select(x => x.GetValue(this) as ViewModelBase).Where(x => x != null).Where(x => !x.GetType().HasClassAttribute<IgnoreNestedInitializationAttribute>());
            foreach (var property in properties)
            {
                property.Finish();
            }
        }

        /// <summary>
        /// The method which is used to finish a ViewModel
        /// </summary>
        protected void Finish()
        {
            IsFinished = true;

            OnFinish();
            Finished?.Invoke();
        }

        /// <summary>
        /// Method that sets property value. Overload for the ObservableObject.
        /// </summary>
        /// <typeparam name="T">The type of a property.</typeparam>
        /// <param name="field">The backing field.</param>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">The property name.</param>
        protected void SetPropertyValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            var oldValue = field;
            field = value;

            this.RaisePropertyChanged(propertyName, oldValue, value);
        }

        /// <summary>
        /// Component that is processing request to persist state of application screen.
        /// Sends a message with the state to be persisted.
        /// </summary>
        /// <param name="state">Data representing screen state to be persisted/saved</param>
        protected void PersistState(ViewModelStateBase state)
        {
            Messenger.Send(new PersistStateMessage(state));
        }

        /// <summary>
        /// Method that retrieves a list of validation attributes of the holded by the given property.
        /// </summary>
        /// <param name="propertyInfo">The property.</param>
        /// <returns>The list of validators.</returns>
        private List<ValidationAttribute> GetPropertyValidationAttributes(PropertyInfo propertyInfo)
        {
            return propertyInfo.GetCustomAttributes(typeof(ValidationAttribute), true).Cast<ValidationAttribute>().ToList();
        }

        /// <summary>
        /// Method that creates a getter function of the given property.
        /// </summary>
        /// <param name="propertyInfo">The property.</param>
        /// <returns>The getter function.</returns>
        private Func<ViewModelBase, object> GetPropertyGetter(PropertyInfo propertyInfo)
        {
            return (ViewModelBase instance) => propertyInfo.GetValue(instance);
        }

        /// <summary>
        /// Method that finds a validation message associated with the given property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The error message.</returns>
        private string GetValidationMessage(string propertyName)
        {
            if (!IsValidationEnabled || !_propertyValidators.ContainsKey(propertyName))
            {
                return string.Empty;
            }

            var value = _propertyGetters[propertyName](this);
            var erroredValidator = _propertyValidators[propertyName].FirstOrDefault(validator => !validator.IsValid(value));

            if (erroredValidator == null)
            {
                // There is no errors caused by given property
                return string.Empty;
            }

            return GetLocalizedValidationMessage(propertyName, erroredValidator.GetType().Name);
        }

        private string GetLocalizedValidationMessage(string propertyName, string validationAttributeName)
        {
            string verificationAttributeName = validationAttributeName.Replace(ValidationAttributeClassNameSuffix, string.Empty);
            string localizedPropertyName = string.Format(ValidationErrorResourceNameFormat, propertyName, verificationAttributeName);
            string localizedAttributeName = string.Format(SharedValidationErrorResourceNameFormat, verificationAttributeName);

            string errorMessage = string.Empty;
            if (_viewModelResourceClass != null)
            {
                errorMessage = GetStringFromClassProperty(_viewModelResourceClass, localizedPropertyName);
            }

            // Before using the "shared" resources with a generic error message,
            // try to use the attribute default message with the specialized string replacements
            // (e.g. Value must have {MinLength} to {MaxLength} characters -> Value must have 6 to 64 characters)
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = GetStringFromClassProperty(typeof(Shared), localizedAttributeName);

                if (string.IsNullOrEmpty(errorMessage))
                {
                    return Shared.GenericValidationError;
                }
            }

            return errorMessage;
        }

        private string GetStringFromClassProperty(Type type, string propertyName)
        {
            var property = type.GetProperty(propertyName);
            if (property != null)
            {
                return property.GetValue(null, null) as string;
            }

            return string.Empty;
        }
    }
}
