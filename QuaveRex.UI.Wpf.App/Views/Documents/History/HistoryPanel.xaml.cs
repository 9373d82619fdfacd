/*
 * Decides how many documents each history section shows so that all sections fit in the available
 * height. A resize pass clears every section and measures the sections to find the leftover
 * height. It converts that height into a document count at 50 units each, lets the configurator
 * spread the count across sections, then reloads each section. Passes run when the panel loads,
 * when a section reports that its documents changed, and 50 ms after the last size change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autofac;

namespace QuaveRex.UI.Wpf.App.Views.Documents.History
{
    /// <summary>
    /// Interaction logic for HistoryPanel.xaml
    /// </summary>
    public partial class HistoryPanel : UserControl
    {
        /// <summary>
        /// Must equal the number of HistorySection children, or IsAllDocumentsCollapsed cannot
        /// detect the all-collapsed case.
        /// </summary>
        public const int HistorySectionsCount = 6;
        private readonly ISectionDocumentsConfigurator _sectionDocumentsConfigurator;
        private readonly List<HistorySection> _historySections;

        private readonly DispatcherTimer _resizeTimer = new DispatcherTimer()
        {
            Interval = new TimeSpan(0, 0, 0, 0, 50),
            IsEnabled = false,
        };
        
        public HistoryPanel()
        {
            InitializeComponent();

            _sectionDocumentsConfigurator = IoC.Container.Resolve<ISectionDocumentsConfigurator>();
            // Cast throws if HistorySections contains any child that is not a HistorySection.
            _historySections = HistorySections.Children.Cast<HistorySection>().ToList();

            _resizeTimer.Tick += ResizeTimerOnTick;
            
            SizeChanged += (sender, args) =>
            {
                if (IsLoaded)
                {
                    // Stop followed by Start restarts the countdown, so a burst of size changes
                    // produces a single resize after 50 ms without further changes.
                    _resizeTimer.IsEnabled = true;
                    _resizeTimer.Stop();
                    _resizeTimer.Start();
                }
            };
            
            Loaded += (sender, args) =>
            {
                ResizeHistorySections();
            };
        }

        private void ResizeTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Disabling the timer on each tick makes it fire once per burst rather than every 50
            // ms.
            _resizeTimer.IsEnabled = false;
            
            ResizeHistorySections();
        }

        private void ResizeHistorySections()
        {
            if (!IsLoaded)
            {
                return;
            }
            
            ClearSections();
            
            // Example: 260 units of leftover height gives (int)5.2 = 5 documents. Leftover height
            // below 50, including negative values, gives zero or less, and the greedy configurator
            // then assigns nothing.
            var possibleDocumentsToShow = (int)(CalculateFreeHeightSpace() / 50.0);

            if (!IsAllDocumentsCollapsed() && HaveSectionsAnyDocuments())
            {
                _sectionDocumentsConfigurator.Configure(_historySections, possibleDocumentsToShow);
            }

            ShowDocumentsInSections();
        }

        private double CalculateFreeHeightSpace()
        {
            double freeSpace = HistorySectionsHeightProvider.ActualHeight;

            foreach (HistorySection section in HistorySections.Children)
            {
                section.Measure(new Size(HistorySectionsHeightProvider.ActualWidth,
                    HistorySectionsHeightProvider.ActualHeight));
                
                freeSpace -= section.DesiredSize.Height;
            }

            return freeSpace;
        }

        private void ClearSections()
        {
            foreach (HistorySection section in HistorySections.Children)
            {
                section.ClearSection();
            }
        }

        private bool IsAllDocumentsCollapsed()
        {
            return GetNumberOfCollapsedSections() == HistorySectionsCount;
        }

        private bool HaveSectionsAnyDocuments()
        {
            return _historySections.Any(x => x.SectionDocuments.Count > 0);
        }

        private int GetNumberOfCollapsedSections()
        {
            return _historySections.Count(section => section.Visibility == Visibility.Collapsed);
        }
        
        private void ShowDocumentsInSections()
        {
            foreach (HistorySection section in HistorySections.Children)
            {
                section.ReloadSectionDocuments();
            }
        }

        private void HistorySection_OnSectionDocumentsChanged(object sender, RoutedEventArgs e)
        {
            ResizeHistorySections();
        }
    }
}
