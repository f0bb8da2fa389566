/*
 * Enumerates the WPF visual tree lazily, either down through all descendants or up through the
 * ancestors, and builds typed searches on these walks.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.UIModel.Util
{
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// Depth-first preorder: each child is yielded before its own subtree, then its next
        /// sibling follows.
        /// </summary>
        public static IEnumerable<DependencyObject> GetChildren(DependencyObject rootObj)
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(rootObj);
            for (int i = 0; i < childrenCount; ++i)
            {
                var childObj = VisualTreeHelper.GetChild(rootObj, i);
                yield return childObj;

                foreach (var item in GetChildren(childObj))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Yields the object itself and then every ancestor up to the root; yields nothing for
        /// null.
        /// </summary>
        public static IEnumerable<DependencyObject> GetParentsIncludingSelf(DependencyObject obj)
        {
            while (obj != null)
            {
                yield return obj;
                obj = VisualTreeHelper.GetParent(obj);
            }
        }

        /// <summary>
        /// Same walk as GetParentsIncludingSelf but starts at the parent, so the object itself is
        /// never yielded.
        /// </summary>
        public static IEnumerable<DependencyObject> GetParents(DependencyObject obj)
        {
            while (true)
            {
                obj = VisualTreeHelper.GetParent(obj);
                if (obj == null)
                {
                    yield break;
                }
                yield return obj;
            }
        }

		/// <summary>
		/// Returns the nearest ancestor of type T, or null when none exists up to the root.
		/// </summary>
		public static T FindParent<T>(DependencyObject obj) where T : FrameworkElement
		{
			foreach (var parent in GetParents(obj))
			{
				if (parent is T result)
                {
					return result;
                }
			}

			return null;
		}

        /// <summary>
        /// Returns the first descendant of type T, in preorder, whose DataContext is the same
        /// object as data (reference comparison); the root itself is not checked.
        /// </summary>
        public static T FindElementByData<T>(DependencyObject rootObj, object data) where T : FrameworkElement
        {
            foreach (var childObj in GetChildren(rootObj))
            {
                if (childObj is T result &&
                    result.DataContext == data)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
