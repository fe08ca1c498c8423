/*
 * Helpers that search the WPF visual tree. The downward searches walk children depth first with
 * VisualTreeHelper, yield matches lazily and include the starting object, so the First helpers
 * stop at the earliest match in pre-order. The string search matches on the end of the runtime
 * type's full name, and the generic ones match on type T. The upward searches climb parents until
 * they find a match or reach the root, and FindChild also filters by element Name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    using System;
    using System.Windows;

    /// <summary>
    /// UI Support Methods needed by more than one question
    /// </summary>
    public static class UISupport
    {

        #region Visual Tree Extensions

        /// <summary>
        /// Returns null when obj is null; otherwise it returns the first match in pre-order, which
        /// may be obj itself.
        /// </summary>
        public static DependencyObject FindFirstControlInChildren(this DependencyObject obj, String controlType)
        {
            if (obj == null) return null;
            var q = FindInVisualTreeDown(obj, controlType);
            return q.FirstOrDefault();
        }

        /// <summary>
        /// Matching is a suffix test on the full type name. So "Button" matches
        /// System.Windows.Controls.Button, and also
        /// System.Windows.Controls.Primitives.ToggleButton, whose name also ends in Button.
        /// </summary>
        public static IEnumerable<DependencyObject> FindInVisualTreeDown(DependencyObject obj, string type)
        {
            if (obj != null)
            {
                //sowohl für Windows.Controls als auch Windows.Controls.Primitives
                if (obj.GetType().ToString().EndsWith(type))
                {
                    yield return obj;
                }

                // Each subtree's matches are yielded in order, so results come parent first, then
                // children from left to right.
                int numberOfChildren = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < numberOfChildren; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    
                    foreach (DependencyObject grandChild in FindInVisualTreeDown(child, type))
                    {
                        if (grandChild != null)
                        {
                            yield return grandChild;
                        }
                    }
                }
            }
        }


        public static T FindFirstControlInChildren<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null) return null;
            var q = FindInVisualTreeDown<T>(obj);
            return q.FirstOrDefault();
        }

        /// <summary>
        /// Walks the tree the same way as the string version, but uses an is-test, so subclasses of
        /// T also match.
        /// </summary>
        public static IEnumerable<T> FindInVisualTreeDown<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj != null)
            {
                if (obj is T) // einfach zu unterscheiden
                {
                    yield return obj as T;
                }

                int numberOfChildren = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < numberOfChildren; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    
                    foreach (T grandChild in FindInVisualTreeDown<T>(child))
                    {
                        if (grandChild != null)
                        {
                            yield return grandChild;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Starts with element itself. It stops when the parent is not a UIElement, so it returns
        /// null both at the root and at an ancestor that is not a UIElement.
        /// </summary>
        public static T FindVisualParent<T>(this UIElement element)
        where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }


        /// <summary>
        /// Unlike FindVisualParent, this skips outerDepObj itself and starts at its parent; it
        /// returns null if no ancestor is a T.
        /// </summary>
        public static T FindParentControl<T>(this DependencyObject outerDepObj) where T : DependencyObject
        {
            DependencyObject dObjParent = VisualTreeHelper.GetParent(outerDepObj);
            if (dObjParent == null) return null;

            if (dObjParent is T) return dObjParent as T; 

            while ((dObjParent = VisualTreeHelper.GetParent(dObjParent)) != null)
            {
                if (dObjParent is T) return dObjParent as T;
            }
            return null;
        }

        /// <summary>
        /// Searches descendants depth first, but never the parent itself. With an empty childName,
        /// the first descendant of type T wins. With a name, a T whose Name differs is searched
        /// further down, and a child that is not a FrameworkElement never counts as a name match.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent and childName are valid. 
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                // A child of another type is not a candidate, but its subtree is still searched.
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }

                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
