using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.UI.Wpf.App.Views.Documents.History
{
    /// <summary>
    /// One section of the history panel: its documents, of which it shows as many as the panel gives it room for.
    /// </summary>
    public partial class HistorySection : UserControl
    {
        public static readonly RoutedEvent SectionDocumentsChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SectionDocumentsChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HistorySection));

        public static readonly DependencyProperty SectionDocumentsProperty = DependencyProperty.Register(
            nameof(SectionDocuments), typeof(IList<DocumentModel>), typeof(HistorySection),
            new FrameworkPropertyMetadata(Array.Empty<DocumentModel>(), (s, args) => ((HistorySection)s).OnSectionDocumentsChanged()));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(string), typeof(HistorySection));

        public static readonly DependencyProperty SectionTypeProperty = DependencyProperty.Register(
            nameof(SectionType), typeof(HistorySectionType), typeof(HistorySection));

        public HistorySection()
        {
            InitializeComponent();
            Visibility = Visibility.Collapsed;
        }

        public event RoutedEventHandler SectionDocumentsChanged
        {
            add => AddHandler(SectionDocumentsChangedEvent, value);
            remove => RemoveHandler(SectionDocumentsChangedEvent, value);
        }

        public IList<DocumentModel> SectionDocuments
        {
            get => (IList<DocumentModel>)GetValue(SectionDocumentsProperty);
            set => SetValue(SectionDocumentsProperty, value);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public HistorySectionType SectionType
        {
            get => (HistorySectionType)GetValue(SectionTypeProperty);
            set => SetValue(SectionTypeProperty, value);
        }

        public int DocumentsToShow { get; set; }

        public void ClearSection()
        {
            DocumentsToShow = 0;
            SectionDocumentsItems.ItemsSource = null;
        }

        public void ReloadSectionDocuments()
        {
            SectionDocumentsItems.ItemsSource = SectionDocuments.Take(DocumentsToShow).ToList();
        }

        private void OnSectionDocumentsChanged()
        {
            Visibility = SectionDocuments.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            RaiseEvent(new RoutedEventArgs(SectionDocumentsChangedEvent, this));
        }
    }
}
