/*
 * Switches the window hosting the attached button between maximized and normal on each click,
 * doing nothing when no hosting window is found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class ToggleWindowStateOnClickBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Click += (sender, e) =>
            {
                var parent = Window.GetWindow(AssociatedObject);
                if (parent == null)
                    return;
                // Any state other than Maximized, including Minimized, goes to Maximized, so only
                // a maximized window returns to Normal.
                parent.WindowState = parent.WindowState == WindowState.Maximized
                    ? WindowState.Normal
                    : WindowState.Maximized;
            };
        }
    }
}
