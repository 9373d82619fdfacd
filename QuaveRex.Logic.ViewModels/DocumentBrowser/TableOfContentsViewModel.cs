using System;
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator;
using GalaSoft.MvvmLight.CommandWpf;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    /// <summary>
    /// Table of contents zone of the document browser.
    /// </summary>
    internal class TableOfContentsViewModel : ViewModelBase, ITableOfContentsViewModel
    {
        #region Members

        private string _html;
        private Document _document;
        private bool _hasContents;
        private bool _isVisible;
        private IList<ContentsElement> _elements = new List<ContentsElement>();
        private ContentsElement _preselectedContentsElement;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the elements.
        /// </summary>
        public IList<ContentsElement> Elements
        {
            get => _elements;
            private set => SetPropertyValue(ref _elements, value);
        }

        /// <summary>
        /// Gets a value indicating whether or not there are contents.
        /// </summary>
        public bool HasContents
        {
            get => _hasContents;
            private set => SetPropertyValue(ref _hasContents, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this zone is visible.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => SetPropertyValue(ref _isVisible, value);
        }

        /// <summary>
        /// Gets the preselected elements.
        /// </summary>
        public ContentsElement SelectedElement
        {
            get => _preselectedContentsElement;
            set => SetPropertyValue(ref _preselectedContentsElement, value);
        }

        /// <summary>
        /// Gets command used to set selected element in tree view structure.
        /// </summary>
        /// <value>
        /// The command used to catch selected element changed event.
        /// </value>
        public ICommand SetSelectedElementCommand { get; }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="TableOfContentsViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">Injected logger factory.</param>
        /// <param name="unitOfWorkFactory">Injected unit of work factory.</param>
        public TableOfContentsViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory)
            : base(loggerFactory, unitOfWorkFactory)
        {
            SetSelectedElementCommand = new RelayCommand<ContentsElement>(SetSelectedElement);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the params.
        /// </summary>
        /// <param name="params">Parametres.</param>
        public override void SetParams(object @params)
        {
            if (!(@params is TableOfContentsParams tableOfContentsParams))
            {
                throw new InvalidOperationException("Invalid params type.");
            }

            _html = tableOfContentsParams.Html;
            _document = tableOfContentsParams.Document;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            IsVisible = BuildTableOfContents();
        }

        /// <summary>
        /// Builds the table of contents.
        /// </summary>
        /// <returns>A <see cref="bool" /> value indicating whether table of contents should be visible.</returns>
        private bool BuildTableOfContents()
        {
            var tableOfContents = new TableOfContents(UnitOfWorkFactory);

            var contentsElements = tableOfContents.BuildTree(_document, _html);

            Elements = contentsElements.Elements;
            HasContents = !HasOnlyDefaultElement();

            if (contentsElements.DefaultElement != null)
            {
                SetSelectedElement(contentsElements.DefaultElement);
                SelectedElement = contentsElements.DefaultElement;
                return false;
            }

            SelectedElement = Elements.FirstOrDefault(e => e.Nro == _document.Nro && e.Version == _document.Version);

            return SelectedElement != null;
        }

        /// <summary>
        /// Sets selected element.
        /// </summary>
        /// <param name="contentsElement">Element selected in TreeView control.</param>
        private void SetSelectedElement(ContentsElement contentsElement)
        {
            if (contentsElement == null)
            {
                return;
            }

            if (_preselectedContentsElement == contentsElement)
            {
                return;
            }

            _preselectedContentsElement = contentsElement;

            if (_document.DocumentType == DocumentType.UsefulNews)
            {
                Messenger.Send(new NavigateToFragmentMessage(contentsElement.HtmlId));
            }
            else if (_document.DocumentType == DocumentType.Commentary)
            {
                Document document;
                using (var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
                {
                    document = unitOfWork.DocumentRepository.GetByNroAndVersion(contentsElement.Nro, contentsElement.Version);
                }

                Messenger.Send(new OpenDocumentMessage(new DocumentIdentifier
                { Nro = document.Nro, Version = document.Version }, true));
            }
            else
            {
                Messenger.Send(new NavigateToElementMessage
                { TargetElementId = contentsElement.HtmlId });
            }
        }

        /// <summary>
        /// Determines whether table of contents has one element.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the table of contents collection has only one element; otherwise, <c>false</c>.
        /// </returns>
        private bool HasOnlyDefaultElement()
        {
            return _elements.Count == 1;
        }

        #endregion
    }
}
