/*
 * Pairs the documents ListView with a separate ScrollBar and keeps the two in step, and scrolls
 * the list back to the top when its bound collection is reset. Once the view has loaded, the
 * list's inner ScrollViewer is found and stored. Its scroll changes set the bar's value, bar drags
 * set the viewer's offset, and each layout pass copies the scrollable height and viewport size to
 * the bar. A reset that arrives before loading finds no viewer yet, so nothing scrolls.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaveRex.UI.Wpf.App.Extensions;

namespace QuaveRex.UI.Wpf.App.Views.Documents
{
    /// <summary>
    /// Interaction logic for DocumentsView.xaml
    /// </summary>
    public partial class DocumentsView : PageViewBase
    {
        private ScrollViewer _documentsListScrollViewer;

        public DocumentsView()
        {
            InitializeComponent();

            Loaded += (sender, args) => { AttachExternalScrollBar(); };

            DocumentsListView.TargetUpdated += (sender, args) =>
                {
                    // A source that does not raise change notifications is skipped, since only
                    // CollectionChanged can report a reset.
                    if (!(DocumentsListView.ItemsSource is INotifyCollectionChanged source))
                    {
                        return;
                    }

                    source.CollectionChanged += OnDocumentsCollectionChanged;
                };
        }

        private void AttachExternalScrollBar()
        {
            // Trick with ScrollViewer is needed because ListView doesn't provide more elegant way to attach external ScrollBar to
            // synchronize scrolling.
            _documentsListScrollViewer = DocumentsListView.GetVisualChild<ScrollViewer>();
            _documentsListScrollViewer.ScrollChanged += ScrollViewer_OnScrollChanged;

            DocumentsListViewScrollBar.Scroll += ScrollBar_OnScroll;

            // Need to update scrollbar values each time a list is replenished.
            DocumentsListView.LayoutUpdated += (sender, args) => { SynchronizeScrollBarValues(); };
            SynchronizeScrollBarValues();
        }

        private void SynchronizeScrollBarValues()
        {
            // ScrollableHeight is the extent minus the viewport, so the bar's range matches the
            // viewer's VerticalOffset range: an extent of 2000 with a 500 viewport gives 0 to
            // 1500. ViewportSize sets the thumb's length.
            DocumentsListViewScrollBar.Maximum = _documentsListScrollViewer.ScrollableHeight;
            DocumentsListViewScrollBar.ViewportSize = _documentsListScrollViewer.ViewportHeight;
        }

        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs args)
        {
            // disabling triggering scrolling events back and forth.
            DocumentsListViewScrollBar.Scroll -= ScrollBar_OnScroll;
            DocumentsListViewScrollBar.Value = args.VerticalOffset;
            DocumentsListViewScrollBar.Scroll += ScrollBar_OnScroll;
        }

        private void ScrollBar_OnScroll(object sender, ScrollEventArgs args)
        {
            // disabling triggering scrolling events back and forth.
            _documentsListScrollViewer.ScrollChanged -= ScrollViewer_OnScrollChanged;

            _documentsListScrollViewer.ScrollToVerticalOffset(args.NewValue);

            _documentsListScrollViewer.ScrollChanged += ScrollViewer_OnScrollChanged;
        }

        private void OnDocumentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                _documentsListScrollViewer?.ScrollToTop();
            }
        }
    }
}
