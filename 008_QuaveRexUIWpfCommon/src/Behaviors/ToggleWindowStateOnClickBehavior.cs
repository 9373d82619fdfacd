using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class ToggleWindowStateOnClickBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            var parent = Window.GetWindow(AssociatedObject);
            if (parent == null)
                return;
            AssociatedObject.Click += (sender, e) =>
            {
                parent.WindowState = parent.WindowState == WindowState.Maximized
                    ? WindowState.Normal
                    : WindowState.Maximized;
            };
        }
    }
}
