using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.UIModel.Events
{
    /// <summary>
    /// Neither the list nor its items take focus, so typing stays in the owning text box while the
    /// suggestions are shown.
    /// </summary>
    class UIMAutoCompleteListBox : ListBox
    {
        public UIMAutoCompleteListBox()
        {
            Focusable = false;
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new UIMAutoCompleteListBoxItem { Focusable = false };
        }

        /// <summary>
        /// Public so that the combo box can forward wheel input while suggestions are open. It
        /// scrolls by the system wheel step in the wheel's direction, so that wheel-down moves the content up.
        /// </summary>
        public void OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e == null) return;

            var scrollViewer = FindScrollViewer(this);
            if (scrollViewer != null)
            {
                for (int i = 0; i < SystemParameters.WheelScrollLines; i++)
                {
                    if (e.Delta > 0)
                        scrollViewer.LineUp();
                    else if (e.Delta < 0)
                        scrollViewer.LineDown();
                }
                e.Handled = true;
            }
        }

        //Visit the visual tree via breadth-first search
        private static ScrollViewer FindScrollViewer(DependencyObject rootObj)
        {
            // Breadth-first, so the outermost ScrollViewer in the template is found before any
            // nested one. Returns null if the tree has none.
            Queue<DependencyObject> Q = new Queue<DependencyObject>(new DependencyObject[] { rootObj });

            do
            {
                DependencyObject currnetViewObj = Q.Dequeue();
                ScrollViewer curScrollViewer = currnetViewObj as ScrollViewer;
                if (curScrollViewer != null)
                    return curScrollViewer;

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(currnetViewObj); i++)
                {
                    Q.Enqueue(VisualTreeHelper.GetChild(currnetViewObj, i));
                }
            }
            while (Q.Count > 0);

            return null;
        }
    }
}
