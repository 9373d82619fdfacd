using System.Windows;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class MinimizeWindowOnClick : System.Windows.Interactivity.Behavior<Button>
    {
        protected override void OnAttached()
        {
            var parent = Window.GetWindow(AssociatedObject);
            if (parent == null)
                return;
            AssociatedObject.Click += (sender, e) => { parent.WindowState = WindowState.Minimized; };
        }
    }
}
