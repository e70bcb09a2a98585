/*
 * Static helpers for walking a WPF visual tree in either direction. One walks upward through
 * VisualTreeHelper.GetParent until it finds an element of a type, and the other searches downward
 * depth-first for an element of an exact type and name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Utils.WPF
{
    public static class ACVisualTreeHelper
    {
        /// <summary>
        /// Find the first object of type T starting from current and going up the tree
        /// </summary>
        public static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            // The starting element is tested before its parent, so passing an element that is
            // already a T returns that element itself.
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }
        /// <summary>
        /// Find a descendant from element by type and/or name
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type, string name)
        {
            if (element == null)
                return null;

            // The type must match exactly, so derived types are skipped. The name is compared with
            // ==, so there is no wildcard for it.
            if (element.GetType() == type)
            {
                var vis = element as FrameworkElement;
                if (vis != null)
                {
                    if (vis.Name == name)
                    {
                        return vis;
                    }
                }
            }

            Visual foundElement = null;
            // The template is applied first so that templated children exist in the visual tree
            // before they are counted.
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();

            for (int i = 0;
                     i < VisualTreeHelper.GetChildrenCount(element);
                     i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                // The search is depth-first: the first child subtree that yields a match wins, and
                // later siblings are not searched.
                foundElement = GetDescendantByType(visual, type, name);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }
    }
}
