using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class CloseParentWindowBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            var parent = Window.GetWindow(AssociatedObject);
            if (parent == null)
                return;

            AssociatedObject.Click += (sender, e) => parent.Close();
        }
    }
}
