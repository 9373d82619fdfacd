using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace QuaveRex.UI.Wpf.App
{
    internal static class DependencyObjectExtensions
    {
        public static IEnumerable<DependencyObject> GetSelfAndAncestors(this DependencyObject dependencyObject)
        {
            while (dependencyObject != null)
            {
                yield return dependencyObject;
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
        }
    }
}
