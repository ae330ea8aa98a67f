/*
 * Walks the WPF visual tree. GetChildObject searches descendants depth-first for an element of
 * type T with a given name, and GetParentObject climbs ancestors to the nearest element of type T.
 * Both return null when nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace BellaLin.Views.Helper
{
    public class ControlHelper
    {
        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild;

            // Pre-order search: each child is tested before its own subtree, and an earlier
            // sibling's whole subtree is searched before a later sibling.
            for (var i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                // A null or empty name matches the first element of type T found.
                if ((child is T) && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }

                // When the child is something else then
                // go further and check the child item
                grandChild = GetChildObject<T>(child, name);
                if (grandChild != null)
                {
                    return grandChild;
                }
            }

            return null;
        } // GetChildObject<T>

        public static T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            if (obj == null)
            {
                return null;
            }

            // The search starts at the parent, so obj itself is never returned even when it is a
            // T.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T)
                {
                    return (T)parent;
                }
                else
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }

            return null;
        } // GetParentObject<T>
    }
}
