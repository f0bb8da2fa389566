/*
 * Replaces the contents of the InfoCenter toolbar's search box with an AppFrameSearch control.
 * Replace finds the visual element whose DataContext is the toolbar source's third item and takes
 * the DockPanel that parents the first TextBox below it. It empties that panel, adds a new
 * AppFrameSearch, calls AKNSearch.SetProductProfile, hides the source's fourth item and stores the
 * new control in SearchTextBox. If either lookup fails, nothing changes and SearchTextBox keeps
 * its previous value.
 */
using Autodesk.Windows;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Inventor.InvAIRLookContent
{
    class AlternativeTextSearch
    {
        /// <summary>
        /// Set only by a successful Replace, so it stays null until then.
        /// </summary>
        public static AppFrameSearch SearchTextBox;

        public static void Replace()
        {
            DockPanel dockPanel = null;
            // Items[2] is indexed directly, so the source must hold at least three items or the
            // indexer throws.
            FrameworkElement je = GetTemplateElement(ComponentManager.InfoCenterToolBar.Source.Items[2], ComponentManager.InfoCenterToolBar);
            if (je != null)
            {
                TextBox tb = GetChildTextBox(je);
                if (tb != null)
                {
                    dockPanel = tb.Parent as DockPanel;
                }
            }

            if (dockPanel != null)
            {
                var childCount = dockPanel.Children.Count;
                // Every existing child, the found TextBox included, is removed first, so the
                // AppFrameSearch becomes the panel's only child.
                dockPanel.Children.RemoveRange(0, childCount);
                var newDockPanel = new AppFrameSearch();
                dockPanel.Children.Add(newDockPanel);

                AKNSearch.SetProductProfile();
                ComponentManager.InfoCenterToolBar.Source.Items[3].IsVisible = false;

                SearchTextBox = newDockPanel;
            }
        }

        /// <summary>
        /// Checks every direct child for a TextBox before recursing into each child in turn, so a
        /// TextBox directly under parent wins over a deeper one inside an earlier child; parent
        /// itself is never tested.
        /// </summary>
        private static TextBox GetChildTextBox(DependencyObject parent)
        {
            if (parent == null)
                return null;

            var childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < childCount; i++)
            {
                var obj = VisualTreeHelper.GetChild(parent, i);
                var dp = obj as TextBox;
                if (dp != null)
                {
                    return dp;
                }

            }

            for (var i = 0; i < childCount; i++)
            {
                var dp = GetChildTextBox(VisualTreeHelper.GetChild(parent, i));
                if (dp != null)
                {
                    return dp;
                }

            }
            return null;
        }

        /// <summary>
        /// Uses the same two-pass order as GetChildTextBox, matching a FrameworkElement whose
        /// DataContext is the same reference as obj, since == on object compares references; parent
        /// itself is never tested.
        /// </summary>
        private static FrameworkElement GetTemplateElement(object obj, DependencyObject parent)
        {
            if (obj == null || parent == null)
                return null;

            var childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childCount; i++)
            {
                var objParent = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement ctrl = objParent as FrameworkElement;
                if (ctrl != null && ctrl.DataContext == obj)
                {
                    return ctrl;
                }
            }

            for (var i = 0; i < childCount; i++)
            {
                var ctrl = GetTemplateElement(obj, VisualTreeHelper.GetChild(parent, i));
                if (ctrl != null)
                {
                    return ctrl;
                }
            }

            return null;
        }
    }
}
