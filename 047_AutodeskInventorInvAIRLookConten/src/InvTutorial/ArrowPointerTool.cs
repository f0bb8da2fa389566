/*
 * Shows arrow-shaped pointer tooltips on ribbon buttons or at given points, and closes them again.
 * One shared instance keeps a dictionary from a command ID or caller-chosen arrow key to the
 * tooltips open for it. Showing under a key first closes that key's earlier tooltips, and
 * HideArrowPointers closes every key's tooltips. For a ribbon command, the ribbon's visual tree is
 * split into tab containers and searched, active tabs first, and the matching tab is activated
 * before the tooltip is placed in screen coordinates under the button. Styles are read by name
 * from the tutorial resource dictionary, chosen by pointer kind and colour.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.InvTutorial
{
    /// <summary>
    /// Pairs a location, divided by the DPI scale in ShowArrowPointerByPoints before use, with
    /// indicator text whose trimmed first two characters become the pointer's label.
    /// </summary>
    public struct ArrowPointInfo
    {
        public Point Pt;
        public string IndicatorId;
        public ArrowPointInfo(Point point, string id)
        {
            Pt = point;
            IndicatorId = id;
        }
    }

    internal class ArrowPointerTool
    {
        private static ArrowPointerTool mInstance = null;

        /// <summary>
        /// Created on the first read of Instance; every caller after that shares the same tooltip
        /// dictionary, so a key opened by one caller can be closed by another.
        /// </summary>
        public static ArrowPointerTool Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ArrowPointerTool();
                }
                return mInstance;
            }
        }

        //store the current shown tooltips, used to remove them
        //key: command ID or arrow key, value: the tooltips currently shown for it
        Dictionary<string, Collection<ToolTip>> m_toolTipDictionary;
        /// <summary>
        /// Subtracted after DPI scaling, so the tooltip's top-left corner sits 13 units left of and
        /// 42 units above the requested point: (200, 300) at scale 1.25 becomes (160, 240) and then
        /// the offsets (147, 198).
        /// </summary>
        const int IN_CANVAS_POINTER_OFFSET_X = 13;
        const int IN_CANVAS_POINTER_OFFSET_Y = 42;

        /// <summary>
        /// Subtracted from the button's horizontal centre: for a 64-wide button the local anchor is
        /// x = 32 - 30 = 2, at the button's bottom edge.
        /// </summary>
        const int RIBBON_TOOLTIP_OFFSET_X = 30;

        private ArrowPointerTool()
        {
            m_toolTipDictionary = new Dictionary<string, Collection<ToolTip>>();
        }

        /// <summary>
        /// All the style getters below follow one pattern: each returns null when Module.Tutorials
        /// is null or the key does not hold a Style, and the tooltip then has no explicit style.
        /// </summary>
        private Style RibbonToolTipStyle
        {
            get 
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["RibbonPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style YellowRibbonToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["YellowRibbonPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style BlueRibbonToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["BlueRibbonPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style InCanvasToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["InCanvasPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style ModelBrowserToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["ModelBrowserPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style YellowModelBrowserToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["YellowModelBrowserPointerStyle"] as Style;
                }
                return null;
            }
        }

        private Style BlueModelBrowserToolTipStyle
        {
            get
            {
                ResourceDictionary tutorialResDic = Module.Tutorials;
                if (tutorialResDic != null)
                {
                    return tutorialResDic["BlueModelBrowserPointerStyle"] as Style;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns true only when a visual for cmdId is found and is a UIElement. The found visual
        /// can be the button itself, or a list button or gallery whose items include cmdId.
        /// </summary>
        public bool ShowArrowPointerByCmdID(string cmdId,string color)
        {
            RibbonTab foundTab = null;
            // Forces layout first so the tab containers exist in the visual tree before the search
            // walks it.
            FlowRibbonControl.CurrentRibbon().UpdateLayout();

            Visual targetVisual = FindVisualObject(FlowRibbonControl.CurrentRibbon(), cmdId, ref foundTab);

            if (targetVisual != null)
            {
                // Activating a tab changes which panels are laid out, so layout runs again before
                // the button's size and screen position are read.
                if (foundTab != null && !foundTab.IsActive)
                {
                    foundTab.IsActive = true;
                    FlowRibbonControl.CurrentRibbon().UpdateLayout();
                }

                //remove the tooltips of the current cmdID
                if (m_toolTipDictionary.ContainsKey(cmdId))
                {
                    // Closing a tooltip before replacing its entry stops it from staying open
                    // without any dictionary entry left to close it.
                    foreach (ToolTip tt in m_toolTipDictionary[cmdId])
                    {
                        tt.IsOpen = false;
                    }
                    m_toolTipDictionary.Remove(cmdId);
                }

                ToolTip toolTip = new ToolTip();

                // The comparison ignores case; any colour other than yellow or blue uses the
                // default ribbon style.
                if (color.ToLower() == "yellow")
                {
                    toolTip.Style = YellowRibbonToolTipStyle;
                }
                else if (color.ToLower() == "blue")
                {
                    toolTip.Style = BlueRibbonToolTipStyle;
                }
                else
                {
                    toolTip.Style = RibbonToolTipStyle;
                }

                // If this returns false, the old tooltips for cmdId are already closed and the tab
                // may already have been activated.
                UIElement element = targetVisual as UIElement;
                if (element == null)
                {
                    return false;
                }

                //set core location of the arrow pointer
                Size size = element.RenderSize;
                // PointToScreen turns the anchor under the button into screen coordinates, which
                // Absolute placement uses directly as the tooltip offsets.
                Point polPoint = element.PointToScreen(new Point((size.Width / 2.0) - RIBBON_TOOLTIP_OFFSET_X, size.Height));
                toolTip.VerticalOffset = polPoint.Y;
                toolTip.HorizontalOffset = polPoint.X;
                toolTip.Placement = PlacementMode.Absolute;

                toolTip.IsOpen = true;

                Collection<ToolTip> newList = new Collection<ToolTip>();
                newList.Add(toolTip);
                // Each command keeps exactly one tooltip, replacing any earlier entry.
                m_toolTipDictionary[cmdId] = newList;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null or empty key does nothing. Otherwise one tooltip is opened for each entry in
        /// arrowList, and all of them are stored under arrowKey in place of that key's earlier
        /// tooltips.
        /// </summary>
        public void ShowArrowPointerByPoints(PointerStyleEnum pointerStyle, List<ArrowPointInfo> arrowList, string color, string arrowKey)
        {
            if (string.IsNullOrEmpty(arrowKey))
            {
                return;
            }

            double dpiScale = NativeMethods.GetDpiScale();

            //remove the tooltips with the same key
            if (m_toolTipDictionary.ContainsKey(arrowKey))
            {
                foreach (ToolTip tt in m_toolTipDictionary[arrowKey])
                {
                    tt.IsOpen = false;
                }
                m_toolTipDictionary.Remove(arrowKey);
            }

            //store the new tooltips with the key
            Collection<ToolTip> newTooltipList = new Collection<ToolTip>();
            // The list is registered before it is filled, so an empty arrowList still leaves an
            // empty entry under the key.
            m_toolTipDictionary[arrowKey] = newTooltipList;

            foreach (ArrowPointInfo pointInfo in arrowList)
            {
                ToolTip toolTip = new ToolTip();

                // SampleScreen uses the in-canvas style and ModelBrowser uses a colour-specific
                // style; any other pointerStyle value leaves the tooltip unstyled.
                if (pointerStyle == PointerStyleEnum.SampleScreen)
                {
                    toolTip.Style = InCanvasToolTipStyle;
                }
                else
                {
                    if (pointerStyle == PointerStyleEnum.ModelBrowser)
                    {
                        if (color.ToLower() == "yellow")
                        {
                            toolTip.Style = YellowModelBrowserToolTipStyle;
                        }
                        else if (color.ToLower() == "blue")
                        {
                            toolTip.Style = BlueModelBrowserToolTipStyle;
                        }
                        else
                        {
                            toolTip.Style = ModelBrowserToolTipStyle;
                        }
                    }
                }

                // Point coordinates are divided by the DPI scale before the fixed offsets are
                // subtracted, so the offsets stay the same size at any scale.
                toolTip.HorizontalOffset = pointInfo.Pt.X / dpiScale - IN_CANVAS_POINTER_OFFSET_X;
                toolTip.VerticalOffset = pointInfo.Pt.Y / dpiScale - IN_CANVAS_POINTER_OFFSET_Y;
                toolTip.Placement = PlacementMode.Relative;

                toolTip.IsOpen = true;

                // Model-browser pointers get no label. Other pointers show at most two characters:
                // "" gives "X", "A" gives "A", "12 B" gives "12", and "1 B" gives "1" because the
                // two-character cut "1 " is trimmed again.
                if (pointerStyle != PointerStyleEnum.ModelBrowser)
                {
                    string strContent = pointInfo.IndicatorId.Trim();
                    if (string.IsNullOrEmpty(strContent))
                    {
                        toolTip.Content = "X";
                    }
                    else if (strContent.Length <= 2)
                    {
                        toolTip.Content = strContent;
                    }
                    else
                    {
                        toolTip.Content = strContent.Substring(0, 2).Trim();
                    }
                }

                newTooltipList.Add(toolTip);
            }
        }

        /// <summary>
        /// Closes the tooltips under every key, including those from both Show methods, and then
        /// empties the dictionary.
        /// </summary>
        public void HideArrowPointers()
        {
            foreach (Collection<ToolTip> toolTipList in m_toolTipDictionary.Values)
            {
                foreach (ToolTip tt in toolTipList)
                {
                    tt.IsOpen = false;
                }
            }

            m_toolTipDictionary.Clear();
        }

        #region private
        /// <summary>
        /// Depth-first walk that records, in tree order, each element whose DataContext is a
        /// RibbonTab. It does not descend below such an element, so a tab container found inside
        /// another one is never recorded.
        /// </summary>
        private void FindTabVisuals(DependencyObject obj, List<KeyValuePair<RibbonTab, Visual>> visuals)
        {
            FrameworkElement elem = obj as FrameworkElement;
            if (elem !=null && elem.DataContext is RibbonTab)
            {
                RibbonTab tab = elem.DataContext as RibbonTab;
                if (tab != null)
                {
                    visuals.Add(new KeyValuePair<RibbonTab, Visual>(tab, elem));
                }
            }
            else
            {
                int count = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    FindTabVisuals(child, visuals);
                }
            }
        }

        /// <summary>
        /// Matches an element whose DataContext is a RibbonItem with the same Id, compared
        /// case-sensitively. For a list button or gallery, a matching child Id returns the
        /// container element, so the pointer lands on the visible container.
        /// </summary>
        private Visual FindVisualObject(DependencyObject tabVisual, string id)
        {
            FrameworkElement element = tabVisual as FrameworkElement;
            if (element !=null && element.DataContext != null)
            {
                RibbonItem item = element.DataContext as RibbonItem;
                if (item != null)
                {
                    if (string.Equals(item.Id, id))
                    {
                        return element;
                    }
                    else if (item is RibbonListButton)
                    {
                        foreach (RibbonItem ri in (item as RibbonListButton).Items)
                        {
                            if (string.Equals(ri.Id, id))
                            {
                                return element;
                            }
                        }
                    }
                    else if (item is RibbonGallery)
                    {
                        foreach (RibbonItem galleryItem in (item as RibbonGallery).Items)
                        {
                            if (string.Equals(galleryItem.Id, id))
                            {
                                return element;
                            }
                        }
                    }
                }
            }

            {
                // Reached whenever this element did not match, including elements with a
                // RibbonItem DataContext. Children are searched in order, and the first match
                // found depth-first wins.
                int count = VisualTreeHelper.GetChildrenCount(tabVisual);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(tabVisual, i);
                    Visual result = FindVisualObject(child, id);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches in two passes, active tabs first and then inactive ones, so a command present
        /// on several tabs resolves to the tab already showing. ribbonTab is written only on
        /// success and is otherwise left as the caller passed it.
        /// </summary>
        private Visual FindVisualObject(DependencyObject obj, string id, ref RibbonTab ribbonTab)
        {
            List<KeyValuePair<RibbonTab, Visual>> visuals = new List<KeyValuePair<RibbonTab, Visual>>();

            FindTabVisuals(obj, visuals);

            //check the active tab first
            foreach (KeyValuePair<RibbonTab, Visual> pair in visuals)
            {
                if (pair.Key.IsActive)
                {
                    Visual result = FindVisualObject(pair.Value, id);
                    if (result != null)
                    {
                        ribbonTab = pair.Key;
                        return result;
                    }
                }
            }

            //then check all other tabs
            foreach (KeyValuePair<RibbonTab, Visual> pair in visuals)
            {
                if (!pair.Key.IsActive)
                {
                    Visual result = FindVisualObject(pair.Value, id);
                    if (result != null)
                    {
                        ribbonTab = pair.Key;
                        return result;
                    }
                }
            }
            return null;
        }
        #endregion private
    }
}
