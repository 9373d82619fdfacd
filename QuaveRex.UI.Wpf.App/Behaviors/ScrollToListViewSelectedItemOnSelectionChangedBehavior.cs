/*
 * Keeps a ListView's newly selected item on screen by calling ScrollIntoView with SelectedItem
 * whenever the selection changes.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.App.Behaviors
{
    internal class ScrollToListViewSelectedItemOnSelectionChangedBehavior : Behavior<ListView>
    {
        protected override void OnAttached()
        {
            AssociatedObject.SelectionChanged += (sender, args) =>
            {
                AssociatedObject.ScrollIntoView(AssociatedObject.SelectedItem);
            };
        }
    }
}
