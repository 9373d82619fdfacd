/*
 * Lets XAML turn on an attached IsEnabled flag for a TextBox so its Text binding pushes the value
 * to the source when the box loses focus. The flag's change callback adds or removes the LostFocus
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace QuaveRex.UI.Wpf.Common.Behaviors
{
    internal class UpdateBindingSourceOnFocusLostBehavior
    {
        /// <summary>
        /// Defaults to false, binds two-way by default and calls OnIsEnabledChanged on change, so
        /// setting it to true is what first attaches the handler.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled",
            typeof(bool), typeof(UpdateBindingSourceOnFocusLostBehavior),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsEnabledChanged, null, false, UpdateSourceTrigger.PropertyChanged));

        public static bool GetIsEnabled(TextBox element)
        {
            return (bool)element.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(TextBox element, bool value)
        {
            element.SetValue(IsEnabledProperty, value);
        }


        private static void OnIsEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var textBox = dependencyObject as TextBox;
            if (textBox == null)
                return;

            // WPF runs the callback only when the value actually changes, so setting true twice
            // does not add the handler twice.
            if ((bool)e.NewValue)
                textBox.LostFocus += OnTextBoxLostFocus;
            else
                textBox.LostFocus -= OnTextBoxLostFocus;
        }

        /// <summary>
        /// A TextBox whose Text has no binding yields null here, and the null-conditional calls
        /// make the handler do nothing.
        /// </summary>
        private static void OnTextBoxLostFocus(object sender, RoutedEventArgs args)
        {
            (sender as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }
    }
}
