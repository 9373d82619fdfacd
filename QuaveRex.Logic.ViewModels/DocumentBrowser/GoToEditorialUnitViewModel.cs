using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Go to editorial unit zone of the document browser.
    /// </summary>
    internal class GoToEditorialUnitViewModel : ViewModelBase, IGoToEditorialUnitViewModel
    {
        #region Constants

        /// <summary>
        /// Article element content.
        /// </summary>
        private const string Article = "art";

        /// <summary>
        /// Paragraph element content.
        /// </summary>
        private const string Paragraph = "par";

        #endregion

        #region members

        // Data dependent members.
        private IList<XElement> _articleAndParagraphs;
        private bool _isVisible;
        private string _editorialUnitNumber;
        private IDocumentTransformer _documentTransformer;
        private bool _isValid = true;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether or not this zone is visible.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            private set => SetPropertyValue(ref _isVisible, value);
        }

        /// <summary>
        /// Gets or sets the editorial unit number.
        /// </summary>
        public string EditorialUnitNumber
        {
            get => _editorialUnitNumber;
            private set => SetPropertyValue(ref _editorialUnitNumber, value);
        }

        /// <summary>
        /// Gets command used to select "go to" element.
        /// </summary>
        public ICommand GoToEditorialUnitCommand { get; }

        /// <summary>
        /// Gets the error message of a property.
        /// </summary>
        /// <param name="propertyName" >The name of the property (EditorialUnitNumber).</param>
        /// <returns>The error message for the property.</returns>
        public override string this[string propertyName] =>
            _isValid ? string.Empty : Resources.DocumentBrowser.GoToInvalidEditorialUnitTooltip;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GoToEditorialUnitViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">Injected logger factory.</param>
        /// <param name="unitOfWorkFactory">Injected unit of work factory.</param>
        public GoToEditorialUnitViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory)
            : base(loggerFactory, unitOfWorkFactory)
        {
            GoToEditorialUnitCommand = new RelayCommand<string>(GoToEditorialUnit);
            IsValidationEnabled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the params.
        /// </summary>
        /// <param name="params">Parametres.</param>
        public override void SetParams(object @params)
        {
            if (!(@params is GoToEditorialUnitParams goToEditorialUnitParams))
            {
                throw new InvalidOperationException("Invalid params type.");
            }

            _documentTransformer = goToEditorialUnitParams.DocumentTransformer ?? throw new ArgumentNullException(nameof(goToEditorialUnitParams.DocumentTransformer));
            IsVisible = goToEditorialUnitParams.IsVisible;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            _articleAndParagraphs = _documentTransformer.GetArticlesAndParagraphs();
        }

        /// <summary>
        /// Navigates to the element by editorial unit number.
        /// </summary>
        /// <param name="editorialUnitNumber">Searched editorial unit.</param>
        private void GoToEditorialUnit(string editorialUnitNumber)
        {
            var elementId = GetEditorialUnitId(editorialUnitNumber);
            if (elementId != null)
            {
                _isValid = true;
                Messenger.Send(new NavigateToElementMessage { TargetElementId = elementId });
            }
            else 
            {
                if (string.IsNullOrEmpty(editorialUnitNumber))
                {
                    _isValid = true;
                }
                else
                {
                    _isValid = false;
                }
            }
            EditorialUnitNumber = editorialUnitNumber;
        }

        /// <summary>
        /// Gets the editorial unit identifier from attribute of element with fragment identifiers.
        /// </summary>
        /// <param name="editorialUnitNumber">Searched editorial unit.</param>
        /// <returns>Searched element identifier or null.</returns>
        private string GetEditorialUnitId(string editorialUnitNumber)
        {
            // Build elements.
            var articleId = $"{Article}({editorialUnitNumber})";
            var paragraphId = $"{Paragraph}({editorialUnitNumber})";

            return _articleAndParagraphs
                .Select(x => x.Attribute("id").Value)
                .FirstOrDefault(x => x.Contains(articleId) || x.Contains(paragraphId));
        }

        #endregion
    }
}
