/*
 * Wraps an MSHTML document shown in the WPF app and turns its DOM into a small scripted surface:
 * scrolling to and highlighting elements by id, toggling CSS classes, showing a click-anchored
 * tooltip and printing with a fixed page setup. Private handlers take IHTMLEventObj arguments and
 * react to clicks, wheel, keys and resizes. They report vertical scroll positions through Scroll,
 * links carrying custom data attributes through AnchorClicked and resizes through SizeChanged. A
 * click on an anchor records its document-space position, which SetTooltip later uses to place the
 * tooltip. Every COM object fetched from the DOM is released with Marshal.ReleaseComObject once
 * used, except the selected element, which is held until it is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.UI.Wpf.App.Utils;
using QuaveRex.UI.Wpf.App.Utils.Enums;
using mshtml;

namespace QuaveRex.UI.Wpf.App.Controls
{
    internal partial class HtmlDocumentWrapper : IDisposable
    {
        private const string SelectedElementClassName = "selected";
        private const string CompleteReadyState = "complete";
        private const string TooltipId = "tooltip";
        private const int PageUpKeyCode = 33;
        private const int PageDownKeyCode = 34;
        /// <summary>
        /// Owned by this wrapper: Dispose releases the document, so callers should not keep using
        /// the instance they passed in.
        /// </summary>
        private readonly HTMLDocument _htmlDocument;
        private readonly InternetExplorerPrintPageSetup _internetExplorerPrintPageSetup;
        private readonly InternetExplorerPrintEventsWrapper _internetExplorerPrintEventsWrapper;
        /// <summary>
        /// The document's parent window cast to its event interface; held for the wrapper's
        /// lifetime and released in Dispose.
        /// </summary>
        private HTMLWindowEvents2_Event _windowEvents;
        /// <summary>
        /// Element currently carrying the "selected" class; its COM reference is kept between calls
        /// so the class can be removed on the next selection.
        /// </summary>
        private IHTMLElement _selectedHtmlElement;
        /// <summary>
        /// Click position in document coordinates (client position plus scroll offset), set on each
        /// anchor click and read when positioning the tooltip.
        /// </summary>
        private Tuple<int, int> _anchorClickPosition;
        /// <summary>
        /// Lets the click handler skip the ancestor walk when no tooltip is showing.
        /// </summary>
        private bool _isTooltipVisible;

        public event Action<String, String> AnchorClicked;
        public event Action<int> Scroll;
        public event Action SizeChanged;

        public HtmlDocumentWrapper(HTMLDocument document)
        {
            if (document == null)
            {
                throw new ArgumentException("Value cannot be null.", nameof(document));
            }

            _htmlDocument = document;
            _windowEvents = (HTMLWindowEvents2_Event)document.parentWindow;
            _internetExplorerPrintPageSetup = new InternetExplorerPrintPageSetup();
            _internetExplorerPrintEventsWrapper = new InternetExplorerPrintEventsWrapper(document);
            AttachEvents();
        }

        public void Dispose()
        {
            // Events are detached before the COM objects they belong to are released.
            DetachEvents();
            Marshal.ReleaseComObject(_windowEvents);
            Marshal.ReleaseComObject(_htmlDocument);
            _internetExplorerPrintPageSetup.Dispose();
            _internetExplorerPrintEventsWrapper.Dispose();
        }

        public int GetDocumentHeight()
        {
            dynamic body = _htmlDocument.body;         
            if (body == null)
            {
                return 0;
            }

            try
            {
                // Total height is the body's scroll height plus its top and bottom margins, e.g.
                // 1200 + "10" + "10" gives 1220; Int32.Parse throws on a margin that is not an
                // integer string.
                return body.scrollHeight + Int32.Parse(body.topMargin) + Int32.Parse(body.bottomMargin);
            }
            finally
            {
                Marshal.ReleaseComObject(body);
            }          
        }

        public void NavigateToElementWithId(string id)
        {
            var element = _htmlDocument.getElementById(id);
            if (element == null)
            {
                return;
            }

            dynamic htmlElement = _htmlDocument.documentElement;

            try
            {
                // Type.Missing lets scrollIntoView use its default alignment;
                // NavigateToAndSelectElementWithId passes false instead.
                element.scrollIntoView(Type.Missing);
                // Scrolling into view can also scroll sideways, so horizontal scroll is reset to
                // 0; that call raises Scroll itself, so Scroll is raised twice here.
                ResetHorizontalScroll();
                Scroll?.Invoke(htmlElement.scrollTop);
            }
            finally
            {
                Marshal.ReleaseComObject(element);
                Marshal.ReleaseComObject(htmlElement);
            }
        }

        public void AddClassToElement(string tag, string elementClass, string classToAdd)
        {
            var elements = _htmlDocument.getElementsByTagName(tag);
            if (elements == null)
            {
                return;
            }

            foreach (IHTMLElement element in elements)
            {
                try
                {
                    var currentElementClass = element.className;
                    // Only elements that already have elementClass and lack classToAdd are
                    // changed, so repeated calls do not append the same class again.
                    if (HasClass(currentElementClass, elementClass) && !HasClass(currentElementClass, classToAdd))
                    {
                        element.className += " " + classToAdd;
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(element);
                }
            }

            Marshal.ReleaseComObject(elements);          
        }

        public void RemoveClassFromElement(string tag, string elementClass, string classToRemove)
        {
            var elements = _htmlDocument.getElementsByTagName(tag);
            if (elements == null)
            {
                return;
            }

            foreach (IHTMLElement element in elements)
            {
                try
                {
                    var currentElementClass = element.className;
                    if (HasClass(currentElementClass, elementClass) && HasClass(currentElementClass, classToRemove))
                    {
                        // Rebuilds the class list without classToRemove, e.g. "row selected"
                        // becomes "row"; Trim drops the space left when the removed class was
                        // last.
                        element.className = RemoveClass(element.className, classToRemove).Trim();
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(element);
                }
            }

            Marshal.ReleaseComObject(elements);     
        }

        public void NavigateToAndSelectElementWithId(string id)
        {
            if (_selectedHtmlElement != null)
            {
                // The previous selection is cleared before the lookup, so an unknown id leaves
                // nothing highlighted while _selectedHtmlElement still points at the old element.
                _selectedHtmlElement.className = RemoveClass(_selectedHtmlElement.className, SelectedElementClassName);
            }

            var newElement = _htmlDocument.getElementById(id);
            if (newElement == null)
            {
                return;
            }

            // Starts as the new element so that, if a step below throws before the swap, the
            // finally block releases the new element instead of leaking it.
            IHTMLElement oldSelectedHtmlElement = newElement;

            try
            {
                newElement.scrollIntoView(false);
                ResetHorizontalScroll();
                newElement.className += $" {SelectedElementClassName}";
                // After a successful swap the finally block releases the previous selection, and
                // the new element's reference is kept in _selectedHtmlElement.
                oldSelectedHtmlElement = _selectedHtmlElement;
                _selectedHtmlElement = newElement;
            }
            finally
            {
                if (oldSelectedHtmlElement != null)
                {
                    Marshal.ReleaseComObject(oldSelectedHtmlElement);
                }
            }
        }

        public void ScrollTo(int offset)
        {
            var window = _htmlDocument.parentWindow;
            dynamic htmlElement = _htmlDocument.documentElement;

            try
            {
                window.scrollTo(0, offset);
                // Reports the scrollTop actually reached, which can be smaller than offset when
                // the document cannot scroll that far.
                Scroll?.Invoke(htmlElement.scrollTop);
            }
            finally
            {
                Marshal.ReleaseComObject(htmlElement);
                Marshal.ReleaseComObject(window);
            }
        }

        public void SetFocus()
        {
            _htmlDocument.focus();
        }

        public void SetTooltip(string content)
        {
            // Finds only the div added by CreateTooltipContainer; before that call the method does
            // nothing.
            dynamic tooltipElement = _htmlDocument.getElementById(TooltipId);
          
            if (tooltipElement == null)
            {
                return;
            }

            dynamic htmlElement = _htmlDocument.documentElement;
            dynamic style = tooltipElement.style;

            try
            {
                // A null content hides the tooltip; any other value, even empty, shows it.
                if (content != null)
                {
                    tooltipElement.innerHTML = content;
                    style.display = "block";
                    _isTooltipVisible = true;
                    // The element is made visible before it is measured, because its client width
                    // and height are read during positioning; positioning uses
                    // _anchorClickPosition, so an anchor click must have been recorded first.
                    PositionTooltipHorizontally(tooltipElement, htmlElement, style);
                    PositionTooltipVertically(tooltipElement, style);
                }
                else
                {
                    tooltipElement.innerHTML = string.Empty;
                    style.display = "none";
                    _isTooltipVisible = false;
                }
            }
            finally
            {
                Marshal.ReleaseComObject(style);
                Marshal.ReleaseComObject(htmlElement);
                Marshal.ReleaseComObject(tooltipElement);
            }
        }

        public void CreateTooltipContainer()
        {
            // Adds an empty div with the tooltip id at the end of the body; SetTooltip fills and
            // shows it later.
            IHTMLElement element = _htmlDocument.createElement("div");
            element.id = TooltipId;
            dynamic body = _htmlDocument.body;
            body.appendChild(element);

            Marshal.ReleaseComObject(element);            
            Marshal.ReleaseComObject(body);
        }

        public void Print(string documentTitle)
        {
            SetupPrintPage(documentTitle);
            // The second argument asks MSHTML to show the print dialog, using the header, footer
            // and margins set just before.
            _htmlDocument.execCommand("Print", true, null);
        }

        private void RaiseSizeChanged(IHTMLEventObj e)
        {
            SizeChanged?.Invoke();
        }

        /// <summary>
        /// Click handler; a false return cancels the default action, so anchor clicks are handled
        /// here instead of following their href, while other clicks return true and proceed.
        /// </summary>
        private bool HandleDocumentClick(IHTMLEventObj e)
        {
            dynamic srcElement = e.srcElement;

            try
            {
                // Runs for every click, before the anchor check, so clicking anywhere outside the
                // tooltip closes it.
                HideTooltipIfOutside(srcElement);

                if (!CheckIfAnchorIsClicked(srcElement))
                {
                    return true;
                }

                SetAnchorClickPosition(e);
                RaiseAnchorClickedEvent(srcElement);
            }
            finally
            {
                if (srcElement != null)
                {
                    Marshal.ReleaseComObject(srcElement);
                }
            }

            return false;
        }

        /// <summary>
        /// Handler that returns false for any event, cancelling its default action.
        /// </summary>
        private bool IgnoreEvent(IHTMLEventObj e)
        {
            return false;
        }

        private void HideTooltipIfOutside(dynamic element)
        {
            if (!_isTooltipVisible)
            {
                return;
            }

            var isTooltip = false;

            if (element != null)
            {
                var parents = new List<dynamic>();

                try
                {
                    // Checks the clicked element and up to four ancestors for the tooltip id; the
                    // ancestors fetched are collected so they can be released, while the clicked
                    // element itself is released by the caller.
                    for (var i = 0; i < 5; i++)
                    {
                        if (element.id == TooltipId)
                        {
                            isTooltip = true;
                            break;
                        }

                        element = element.parentElement;

                        if (element == null)
                        {
                            break;
                        }

                        parents.Add(element);
                    }
                }
                finally
                {
                    parents.ForEach(e => Marshal.ReleaseComObject(e));
                }
            }

            if (!isTooltip)
            {
                SetTooltip(null);
            }
        }

        private bool CheckIfAnchorIsClicked(dynamic srcElement)
        {
            if (srcElement == null)
            {
                return false;
            }

            try
            {
                // Only the clicked element itself is tested, so a click on a child of a link (for
                // example text in a span) does not count as an anchor click; any failure reading
                // nodeName is treated as no anchor.
                var nodeName = (string)srcElement.nodeName;
                return nodeName.ToLower() == "a";
            }
            catch
            {
                return false;
            }
        }

        private void SetAnchorClickPosition(IHTMLEventObj e)
        {
            dynamic htmlElement = _htmlDocument.documentElement;
            // Converts client coordinates to document coordinates, e.g. clientY 200 with scrollTop
            // 1500 gives 1700, so the tooltip lines up with the link after scrolling.
            _anchorClickPosition = Tuple.Create(e.clientX + htmlElement.scrollLeft, e.clientY + htmlElement.scrollTop);
            Marshal.ReleaseComObject(htmlElement);
        }

        private void RaiseAnchorClickedEvent(dynamic srcElement)
        {
            dynamic dataType = srcElement.getAttribute(DocumentCustomAttributes.DataType);

            // A missing attribute comes back as DBNull, so anchors without the data-type attribute
            // raise nothing.
            if (dataType is DBNull)
            {
                return;
            }

            dynamic dataValue = srcElement.getAttribute(DocumentCustomAttributes.DataValue);
            AnchorClicked?.Invoke(dataType as string, dataValue as string);
        }

        private bool ScrollDocumentByWheel(IHTMLEventObj e)
        {
            dynamic delta = ((dynamic)e).wheelDelta;
            IHTMLWindow2 window = _htmlDocument.parentWindow;
            dynamic htmlElement = _htmlDocument.documentElement;

            try
            {                
                // With Ctrl held the wheel event is stopped from bubbling and its default action
                // cancelled, so the document is not scrolled.
                if (e.ctrlKey)
                {
                    e.cancelBubble = true;
                    return false;
                }

                // wheelDelta is positive when the wheel turns away from the user, so it is
                // negated: a delta of 120 scrolls 120 pixels up.
                window.scrollBy(0, -delta);
                Scroll?.Invoke(htmlElement.scrollTop);
            }
            finally
            {
                Marshal.ReleaseComObject(window);
                Marshal.ReleaseComObject(htmlElement);
            }
            return true;
        }

        private void RestrictKeys(IHTMLEventObj e)
        {
            // Sets keyCode to 0 for every key other than Page Up and Page Down, so the switch
            // below returns early for them.
            VerifyIfKeyIsAllowed(e);

            switch (e.keyCode)
            {
                case 0:
                    return;
                case PageUpKeyCode:
                case PageDownKeyCode:
                {
                    ScrollDocumentWithPageUpDownButtons(e);
                    break;
                }
            }
        }

        private void VerifyIfKeyIsAllowed(IHTMLEventObj e)
        {
            int keyCode = e.keyCode;

            if (keyCode == PageUpKeyCode || keyCode == PageDownKeyCode)
            {
                return;
            }

            e.keyCode = 0;
        }

        private void ScrollDocumentWithPageUpDownButtons(IHTMLEventObj e)
        {
            int keyCode = e.keyCode;
            dynamic htmlElement = _htmlDocument.documentElement;
            IHTMLWindow2 window = _htmlDocument.parentWindow;

            try
            {
                // Pages by one viewport: with a client height of 600, Page Down scrolls 600 pixels
                // down and Page Up 600 up.
                int delta = htmlElement.clientHeight;
                window.scrollBy(0, keyCode == PageDownKeyCode ? delta : -delta);
                Scroll?.Invoke(htmlElement.scrollTop);
            }
            finally
            {
                Marshal.ReleaseComObject(htmlElement);
                Marshal.ReleaseComObject(window);
            }

        }

        private void PositionTooltipHorizontally(dynamic tooltipElement, dynamic documentElement, dynamic style)
        {
            var toolTipWidth = tooltipElement.clientWidth;
            var documentWidth = documentElement.clientWidth;

            // Left edge that centres the tooltip on the click; e.g. click X 100 with width 300
            // gives -50, which is clamped to 5.
            var horizontalCenter = _anchorClickPosition.Item1 - (toolTipWidth / 2);

            if (horizontalCenter < 0)
            {
                style.left = 5;
            }
            else if (horizontalCenter + toolTipWidth > documentWidth)
            {
                // Keeps a 5-pixel gap from the right edge: click X 700, width 200, document width
                // 750 gives 600 + 200 > 750, so left becomes 545.
                style.left = documentWidth - toolTipWidth - 5;
            }
            else
            {
                style.left = horizontalCenter;
            }
        }

        private void PositionTooltipVertically(dynamic tooltipElement, dynamic style)
        {
            var toolTipHeight = tooltipElement.clientHeight;
            var documentHeight = GetDocumentHeight();

            // Opens upward when it would run past the document's end: click Y 900, height 150,
            // document height 1000 gives top 750.
            if (_anchorClickPosition.Item2 + toolTipHeight > documentHeight)
            {
                style.top = _anchorClickPosition.Item2 - toolTipHeight;
            }
            else
            {
                style.top = _anchorClickPosition.Item2;
            }
        }

        private void ResetHorizontalScroll()
        {
            var window = _htmlDocument.parentWindow;
            dynamic htmlElement = _htmlDocument.documentElement;

            try
            {
                // Keeps the current vertical position and sets horizontal scroll to zero.
                window.scrollTo(0, htmlElement.scrollTop);
                Scroll?.Invoke(htmlElement.scrollTop);
            }
            finally
            {
                Marshal.ReleaseComObject(htmlElement);
                Marshal.ReleaseComObject(window);
            }
        }

        private bool HasClass(string className, string checkedClass)
        {
            // Matches checkedClass as a whole whitespace-separated token: "item selected" matches
            // "selected", "unselected" does not; checkedClass is inserted into the pattern as is.
            return new Regex("(^|\\s)" + checkedClass + "($|\\s)").Match(className).Success;
        }

        private string RemoveClass(string className, string classToRemove)
        {
            // Splits on single spaces and drops exact matches only, e.g. "a selected b" becomes "a
            // b".
            return string.Join(" ", className.Split(' ').Where(c => c != classToRemove));
        }

        private void SetupPrintPage(string documentTitle)
        {
            // Header is the short date followed by the document title; the footer is right-aligned
            // as page number, "/", page count.
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.Header).AppendField(PageSetupField.ShortDate).AppendText(documentTitle).Apply();
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.Footer).SetAlignment(PageSetupTextAlignment.Right).AppendField(PageSetupField.PageNumber).AppendText("/").AppendField(PageSetupField.PagesCount).Apply();

            // All four margins are set to 0.5 each time a print starts.
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.MarginBottom).SetThickness(0.5m).Apply();
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.MarginLeft).SetThickness(0.5m).Apply();
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.MarginRight).SetThickness(0.5m).Apply();
            _internetExplorerPrintPageSetup.ConfigureProperty(PageSetupProperty.MarginTop).SetThickness(0.5m).Apply();
        }

        private void RestorePrintPageSetupDefaults()
        {
            _internetExplorerPrintPageSetup.RestoreDefaults();
        }
    }
}
