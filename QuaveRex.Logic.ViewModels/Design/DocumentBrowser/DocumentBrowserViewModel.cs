/*
 * Exposes a document browser view model whose members hold fixed values. The constructor fills
 * Html with a styled two-paragraph page and creates a TextSearcherViewModel. Every other property
 * keeps its auto-property default or whatever a setter gives it. Initialize, SetParams and
 * OnFinish do no work, and nothing in this class raises Finished, so a caller waiting on that
 * event gets no signal.
 */
using System;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;

namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class DocumentBrowserViewModel : IDocumentBrowserViewModel
    {
        public bool IsBusy { get; set; }
        public string Html { get; set; }
        public string TooltipHtml { get; set; }

        public DocumentBrowserViewModel()
        {
            // This is a verbatim string, so the quotes around the class attribute are doubled. The
            // style gives the page a grey background with overflow hidden, and frames the content
            // in a white .document-body box with a 1px border and 10px padding.
            Html = @"
<html>
    <head>
        <style>
            body
            {
                font-family: Segoe UI, Open Sans, sans-serif;
                font-size: 12pt;
                line-height: 1.7em;
                background: #fafafa;
                position: relative;
                overflow: hidden;
            }

            .document-body {
                padding: 10px;
                border: #c6c6c6 1px solid;
                background-color: #fff;
            }
        </style>
    </head>
    <body>
        <div class=""document-body"">
            <p>Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vivamus non efficitur velit. Vivamus ac congue nisl. Nullam convallis convallis rutrum. Donec sit amet egestas justo, id consectetur nisl. Proin vitae pharetra nisl. Phasellus mollis, arcu nec ullamcorper pretium, sem ligula lobortis justo, sollicitudin sodales erat quam vel eros. Aenean lacinia sapien sit amet ipsum facilisis, at molestie lorem elementum. Aliquam porta quis lectus non rutrum. Maecenas et purus at est cursus pulvinar molestie ac leo. Donec viverra maximus mollis. Cras eu sodales ante. Duis porta molestie neque, a elementum nunc ultrices id. Nullam eget enim lectus. Morbi a fermentum est. Praesent pharetra turpis eu sagittis pulvinar. Pellentesque luctus tortor sit amet pulvinar hendrerit.</p>
            <p>Morbi mattis sagittis sagittis. Sed quis pretium lectus. Curabitur in nulla at nibh mollis posuere in vel ipsum. Nullam commodo semper sem nec lacinia. Nam maximus risus non augue posuere lobortis. Integer eleifend eleifend lacus quis convallis. Nunc massa purus, dapibus nec ultricies nec, lacinia in nibh. Pellentesque quis nibh finibus, vestibulum odio vitae, tincidunt lectus. Mauris iaculis mi vitae dolor posuere, eu luctus felis semper. Ut sit amet tellus efficitur, tempus velit euismod, auctor mauris. Nam non odio id massa luctus consequat. Cras efficitur tellus id magna vulputate, sed placerat arcu volutpat. </p>
        </div>
    </body>
</html>";
            // TextSearcher is the only child view model the constructor assigns.
            // GoToEditorialUnit, DocumentHeader, ExportSettings, ViewSettings and TableOfContents
            // stay null, as do all the commands, so bindings to them see null.
            TextSearcher = new TextSearcherViewModel();
        }

        /// <summary>
        /// It has no setter and is never assigned, so it reads false.
        /// </summary>
        public bool IsFinished { get; }

        public event Action Finished;

        public bool OnFinish()
        {
            // Returns false with no side effects.
            return false;
        }

        public void Initialize()
        {
        }

        public void SetParams(object @params)
        {
        }

        public bool IsValidationEnabled { get; set; }
        public bool IsHtmlModified { get; }
        /// <summary>
        /// The setter throws away the assigned value and there is no getter, so writing this
        /// property changes nothing.
        /// </summary>
        public bool IsInPrintPreviewMode { set{} }
        public FontFamily FontFamily { get; set; }
        public long Nro { get; }
        public long Version { get; }
        public bool IsVersioned { get; }
        public byte FontSize { get; set; }
        public ITextSearcherViewModel TextSearcher { get; }
        public IGoToEditorialUnitViewModel GoToEditorialUnit { get; }
        public IDocumentHeaderViewModel DocumentHeader { get; }
        public IExportSettingsViewModel ExportSettings { get; }
        public IViewSettingsViewModel ViewSettings { get; }
        public ICommand OpenDocumentCommand { get; }
        public ICommand SetTooltipCommand { get; set; }
        public ICommand SetFontSizeCommand { get; private set; }
        public ICommand PrintDocumentCommand { get; }
        public ICommand ShowDocumentVersionsCommand { get; }
        /// <summary>
        /// The private setter is never called in this class, so the value stays null.
        /// </summary>
        public ITableOfContentsViewModel TableOfContents { get; private set; }
    }
}
