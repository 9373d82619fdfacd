/*
 * A WPF control that shows an HTML string in an embedded WebBrowser and drives it from dependency
 * properties and messenger messages. Setting Html navigates the browser to that string. When
 * loading finishes, the browser's document is wrapped once and reused, the tooltip container is
 * built, the separate VerticalScrollBar is sized, the scroll position is restored, focus is set
 * and the decorator class is applied. The shared _scrollPosition keeps the document and the
 * scrollbar in step in both directions. Anchor clicks are routed to one of two commands by anchor
 * type, and Unloaded disposes everything and unregisters messages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.UI.Wpf.Common.Utils;
using Autofac;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using mshtml;

namespace QuaveRex.UI.Wpf.App.Controls
{
    public partial class HtmlBrowser
    {
        public string Html
        {
            get { return (string) GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public string TooltipHtml
        {
            get { return (string) GetValue(TooltipHtmlProperty); }
            set { SetValue(TooltipHtmlProperty, value); }
        }

        public string DecoratedElementTag
        {
            get { return (string) GetValue(DecoratedElementTagProperty); }
            set { SetValue(DecoratedElementTagProperty, value); }
        }

        public string DecoratedElementClass
        {
            get { return (string) GetValue(DecoratedElementClassProperty); }
            set { SetValue(DecoratedElementClassProperty, value); }
        }

        public string DecoratorClass
        {
            get { return (string) GetValue(DecoratorClassProperty); }
            set { SetValue(DecoratorClassProperty, value); }
        }

        public bool RestoreScrollPositionAfterNavigation
        {
            get { return (bool) GetValue(RestoreScrollPositionAfterNavigationProperty); }
            set { SetValue(RestoreScrollPositionAfterNavigationProperty, value); }
        }

        public ICommand AnchorClickCommand
        {
            get { return (ICommand) GetValue(AnchorClickCommandProperty); }
            set { SetValue(AnchorClickCommandProperty, value); }
        }

        public ICommand TooltipClickCommand
        {
            get { return (ICommand) GetValue(TooltipClickCommandProperty); }
            set { SetValue(TooltipClickCommandProperty, value); }
        }

        private const string AboutBlankUrl = "about:blank";

        /// <summary>
        /// Every change reloads the browser with the new markup; ReloadHtml ignores a null value
        /// and leaves the current page shown.
        /// </summary>
        private static readonly DependencyProperty HtmlProperty =
            DependencyProperty.Register(nameof(Html), typeof(string), typeof(HtmlBrowser),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.None,
                    (s, args) => ((HtmlBrowser) s).ReloadHtml(args.NewValue as string)));

        /// <summary>
        /// Tooltip changes go straight to the wrapper, so they have no effect before the first load
        /// has created it.
        /// </summary>
        private static readonly DependencyProperty TooltipHtmlProperty =
            DependencyProperty.Register(nameof(TooltipHtml), typeof(string), typeof(HtmlBrowser),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.None,
                    (s, args) => ((HtmlBrowser) s).SetTooltipContent(args.NewValue as string)));

        private static readonly DependencyProperty DecoratedElementTagProperty =
            DependencyProperty.Register(nameof(DecoratedElementTag), typeof(string), typeof(HtmlBrowser));

        /// <summary>
        /// Only changes to this class trigger re-decoration; changing DecoratedElementTag or
        /// DecoratorClass alone does nothing until this value or the page changes.
        /// </summary>
        private static readonly DependencyProperty DecoratedElementClassProperty =
            DependencyProperty.Register(nameof(DecoratedElementClass), typeof(string), typeof(HtmlBrowser),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.None,
                    (s, args) => ((HtmlBrowser) s).Decorate(args.OldValue as string, args.NewValue as string)));

        private static readonly DependencyProperty DecoratorClassProperty =
            DependencyProperty.Register(nameof(DecoratorClass), typeof(string), typeof(HtmlBrowser));

        /// <summary>
        /// Registered without metadata, so it defaults to false and each load scrolls to the top.
        /// </summary>
        private static readonly DependencyProperty RestoreScrollPositionAfterNavigationProperty =
            DependencyProperty.Register(nameof(RestoreScrollPositionAfterNavigation), typeof(bool),
                typeof(HtmlBrowser));

        private static readonly DependencyProperty AnchorClickCommandProperty =
            DependencyProperty.Register(nameof(AnchorClickCommand), typeof(ICommand), typeof(HtmlBrowser));

        private static readonly DependencyProperty TooltipClickCommandProperty =
            DependencyProperty.Register(nameof(TooltipClickCommand), typeof(ICommand), typeof(HtmlBrowser));

        private readonly ILogger _logger;
        /// <summary>
        /// Null until the first LoadCompleted; most methods return early while it is null.
        /// </summary>
        private HtmlDocumentWrapper _document;
        /// <summary>
        /// Last known vertical offset, kept across reloads so RestoreScrollPosition can reapply it.
        /// </summary>
        private int _scrollPosition;

        public HtmlBrowser()
        {
            InitializeComponent();

            // In the designer, construction stops before the container is resolved and any events
            // are wired.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            _logger = IoC.Container.Resolve<ILoggerFactory>().Create(GetType());

            SetWebBrowserEvents();
            SetUserControlEvents();
            RegisterMessageHandlers();
        }

        private void ReloadHtml(string html)
        {
            if (html == null)
            {
                return;
            }

            WebBrowser.NavigateToString(html);
            DispatcherUtil.DoEvents();
        }

        private void NavigateToElementId(string id)
        {
            if (_document == null)
            {
                return;
            }

            // A null id means scrolling to the top instead of to an element.
            if (id == null)
            {
                _document.ScrollTo(0);
            }
            else
            {
                _document.NavigateToElementWithId(id);
            }
        }

        private void Decorate(string oldDecoratedElementClass, string newDecoratedElementClass)
        {
            if (_document == null)
            {
                return;
            }

            string decoratedElementTag = DecoratedElementTag;
            string decoratorClass = DecoratorClass;
            // The decorator class always leaves elements of the old class first. For example, old
            // "a" and new "b" strip it from tag elements with class a and then add it to those
            // with class b; a blank new class only strips it.
            if (!string.IsNullOrWhiteSpace(newDecoratedElementClass))
            {
                _document.RemoveClassFromElement(decoratedElementTag, oldDecoratedElementClass, decoratorClass);
                _document.AddClassToElement(decoratedElementTag, newDecoratedElementClass, decoratorClass);
            }
            else
            {
                _document.RemoveClassFromElement(decoratedElementTag, oldDecoratedElementClass, decoratorClass);
            }
        }

        private void SetTooltipContent(string html)
        {
            _document?.SetTooltip(html);
        }

        private void SetWebBrowserEvents()
        {
            // Navigation proceeds only for a null Uri or about:blank; any other target is
            // cancelled, so the shown content stays in place and links reach the code only through
            // AnchorClicked.
            WebBrowser.Navigating += (sender, args) =>
            {
                if (args.Uri != null && args.Uri.ToString() != AboutBlankUrl)
                {
                    args.Cancel = true;
                }
            };

            // The order matters: the wrapper must exist before the tooltip and scrollbar steps,
            // and ConfigureScrollbar must set Maximum before RestoreScrollPosition clamps to it.
            // Decorating with a null old class only adds the class.
            WebBrowser.LoadCompleted += (sender, args) =>
            {
                CreateDocument();
                CreateTooltipContainer();
                ConfigureScrollbar();
                RestoreScrollPosition();
                SetFocus();
                Decorate(null, DecoratedElementClass);
            };

            WebBrowser.PreviewKeyDown += (sender, args) =>
            {
                // For the O, N and P keys, the key is swallowed only when it was raised on the
                // browser itself, not on an element inside it.
                if (args.Key == Key.O || args.Key == Key.N || args.Key == Key.P)
                {
                    args.Handled = args.OriginalSource == sender;
                }
            };
        }

        private void SetUserControlEvents()
        {
            // Dragging the scrollbar scrolls the document.
            VerticalScrollBar.Scroll += (sender, args) => { ScrollDocument(args); };

            // Focus given to the control is forwarded into the document, and marking it handled
            // stops it from bubbling further.
            GotFocus += (sender, args) =>
            {
                SetFocus();
                args.Handled = true;
            };

            Unloaded += (sender, args) =>
            {
                _document?.Dispose();
                WebBrowser.Dispose();
                Messenger.Default.Unregister(this);
            };
        }

        private void RegisterMessageHandlers()
        {
            // Printing uses _document without a null check, so it relies on a page having finished
            // loading.
            Messenger.Default.Register<PrintDocumentMessage>(this, message => { _document.Print(message.DocumentTitle); });

            Messenger.Default.Register<NavigateToElementMessage>(this, m => { NavigateToElementId(m.TargetElementId); });
        }

        private void CreateDocument()
        {
            if (_document != null)
            {
                return;
            }

            _document = new HtmlDocumentWrapper((HTMLDocument) WebBrowser.Document);

            // A scroll inside the document updates the field and the scrollbar. Setting Value does
            // not raise ScrollBar.Scroll, so this does not loop back into ScrollDocument.
            _document.Scroll += (position =>
            {
                _scrollPosition = position;
                VerticalScrollBar.Value = _scrollPosition;
            });

            _document.AnchorClicked += ExecuteClickCommands;

            // A resize hides any open tooltip and recomputes the scroll range for the new height.
            _document.SizeChanged += () =>
            {
                _document?.SetTooltip(null);
                ConfigureScrollbar();
            };
        }

        private void ScrollDocument(ScrollEventArgs args)
        {
            // The scrollbar's double value is truncated to the int offset that ScrollTo takes.
            _scrollPosition = (int) args.NewValue;
            VerticalScrollBar.Value = _scrollPosition;
            _document.ScrollTo(_scrollPosition);
        }

        private void ConfigureScrollbar()
        {
            if (_document == null)
            {
                return;
            }

            // The scrollable range is the content height minus the visible height. For example,
            // content 1500 high in a 400 view gives Maximum 1100 and ViewportSize 400, so the
            // thumb covers about a quarter of the track.
            double docHeight = _document.GetDocumentHeight() - WebBrowser.ActualHeight;

            // When the content fits, the bar is hidden and its Maximum keeps its previous value.
            if (docHeight <= 0)
            {
                VerticalScrollBar.Visibility = Visibility.Hidden;
            }
            else
            {
                // If the view is beyond the new end after shrinking, the document is pulled back
                // to the last valid offset.
                if (VerticalScrollBar.Value > docHeight)
                {
                    _document.ScrollTo((int) docHeight);
                }

                VerticalScrollBar.Visibility = Visibility.Visible;
                VerticalScrollBar.Maximum = docHeight;
                VerticalScrollBar.ViewportSize = WebBrowser.ActualHeight;
            }
        }

        private void SetFocus()
        {
            WebBrowser.Focus();
            _document?.SetFocus();
        }

        private void RestoreScrollPosition()
        {
            // Without the flag, every load starts at the top.
            if (!RestoreScrollPositionAfterNavigation)
            {
                _scrollPosition = 0;
            }

            // A restored offset past the current range is clamped. For example, 900 with Maximum
            // 600 becomes 600.
            if (_scrollPosition > VerticalScrollBar.Maximum)
            {
                _scrollPosition = (int) VerticalScrollBar.Maximum;
            }

            _document.ScrollTo(_scrollPosition);
            VerticalScrollBar.Value = _scrollPosition;
        }

        private void CreateTooltipContainer()
        {
            _document.CreateTooltipContainer();
        }

        /// <summary>
        /// The anchor type is matched case-insensitively against the Document and Tooltip enum
        /// names. Any other type selects no command, and the anchor value is the parameter for both
        /// CanExecute and Execute.
        /// </summary>
        private void ExecuteClickCommands(string type, string value)
        {
            if (type == null)
            {
                return;
            }

            ICommand command = null;

            if (string.Equals(type, DocumentAnchorDataType.Document.ToString(),
                StringComparison.CurrentCultureIgnoreCase))
            {
                command = AnchorClickCommand;
            }
            else if (string.Equals(type, DocumentAnchorDataType.Tooltip.ToString(),
                StringComparison.CurrentCultureIgnoreCase))
            {
                command = TooltipClickCommand;
            }

            if (command != null && command.CanExecute(value))
            {
                command.Execute(value);
            }
        }
    }
}
