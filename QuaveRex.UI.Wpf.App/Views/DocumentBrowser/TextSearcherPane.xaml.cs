using System.Windows;
using System.Windows.Controls;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;

namespace QuaveRex.UI.Wpf.App.Views.DocumentBrowser
{
    /// <summary>
    /// Logika interakcji dla klasy TextSearcherPane.xaml
    /// </summary>
    public partial class TextSearcherPane : UserControl
    {
        public TextSearcherPane()
        {
            InitializeComponent();

            // Workaround - ListView changes selected item after a swipe gesture, even if it was unselectable. 
            // We force ListView to keep selected item when it was selected by user.
            Results.SelectionChanged += (sender, args) =>
            {
                if (Results.SelectedItem == null)
                {
                    Results.SelectedItem = args.RemovedItems[0];
                }
            };

            // Workaround - This user control is reloaded only when a document is opened
            // Visibility is changing from Collapsed to Visible every time when a user opens a document.
            // We hook into this event and refresh search results.
            IsVisibleChanged += (sender, args) =>
            {
                if (args.NewValue is true)
                {
                    var viewModel = (ITextSearcherViewModel)DataContext;

                    // no results to refresh
                    if (!viewModel.HasResults)
                    {
                        return;
                    }

                    while (Results.Items.Count <= viewModel.SelectedResultIndex)
                    {
                        viewModel.FetchNextResultsCommand.Execute(null);
                    }

                    Results.SelectedIndex = viewModel.SelectedResultIndex;
                }
            };
        }
    }
}
