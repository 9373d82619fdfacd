/*
 * Walks the WPF visual tree. One method searches descendants depth-first for the first visual of a
 * given type, and the other climbs ancestors to the nearest one of that type.
 */
using System.Windows;
using System.Windows.Media;

namespace QuaveRex.UI.Wpf.App.Extensions
{
    internal static class VisualExtensions
    {
        public static T GetVisualChild<T>(this Visual parent) where T : Visual
        {
            T child = default;

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                // Each child is tested before its own subtree is searched, so the first match in
                // depth-first pre-order wins. A miss leaves child null, and the loop moves on to
                // the next sibling.
                child = v as T ?? GetVisualChild<T>(v);

                if (child != null)
                    break;
            }
            return child;
        }

        public static T GetVisualParent<T>(this Visual child) where T : Visual
        {
            var parent = (DependencyObject)child;

            // The search starts at the parent, so the starting visual is never returned even when
            // it is itself a T.
            while ((parent = VisualTreeHelper.GetParent(parent)) != null)
            {
                if (parent is T result)
                    return result;
            }

            return null;
        }
    }
}
