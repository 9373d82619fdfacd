/*
 * Minimizes the window hosting the attached button on each click, and does nothing if the button
 * currently has no hosting window.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class MinimizeWindowOnClick : System.Windows.Interactivity.Behavior<Button>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Click += (sender, e) =>
            {
                // The window is looked up on each click rather than in OnAttached, so it resolves
                // once the button sits in a window.
                var parent = Window.GetWindow(AssociatedObject);
                if (parent == null)
                    return;
                parent.WindowState = WindowState.Minimized;
            };
        }
    }
}
