/*
 * Moves keyboard focus to FocusedElement after the attached element's visibility changes.
 * IsVisibleChanged only sets a flag, and the next LayoutUpdated clears it and focuses the element,
 * so focus is given after layout has run rather than during the visibility change.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace QuaveRex.UI.Wpf.App.Behaviors
{
    internal class SetFocusOnVisibleBehavior : Behavior<UIElement>
    {
        private static readonly DependencyProperty FocusedElementProperty = DependencyProperty.Register(
            nameof(FocusedElement),
            typeof(UIElement),
            typeof(SetFocusOnVisibleBehavior),
            new FrameworkPropertyMetadata((UIElement)null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Set by a change in either direction, hiding included. It is cleared before focusing, so
        /// each change focuses at most once.
        /// </summary>
        private bool _isVisibleSet;

        public UIElement FocusedElement
        {
            get { return (UIElement)GetValue(FocusedElementProperty); }
            set { SetValue(FocusedElementProperty, value); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.IsVisibleChanged += (sender, args) =>
            {
                _isVisibleSet = true;
            };

            AssociatedObject.LayoutUpdated += (sender, args) =>
            {
                if (_isVisibleSet)
                {
                    _isVisibleSet = false;
                    FocusedElement?.Focus();
                    Keyboard.Focus(FocusedElement);
                }
            };
        }
    }
}
