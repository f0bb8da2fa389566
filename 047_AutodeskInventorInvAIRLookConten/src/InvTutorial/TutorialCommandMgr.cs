/*
 * Marks a ribbon command for a tutorial step. TutorialCommandMgr forwards to the RibbonIndicator
 * singleton, which keeps the ribbon shown, finds the command in a visible tab and activates that
 * tab. If the command lies outside its panel's main area, the panel is pinned, and command items
 * are added to a list whose IsActive a timer sets every 300 ms. Other items get an
 * ArrowPointerTool pointer on themselves, or on their list button or combo parent after it is made
 * current. CleanButtonIndicator unpins a panel it pinned, stops the timer and hides all pointers;
 * each show call overwrites the remembered panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.InvTutorial
{
    internal class RibbonIndicator
    {
        private static RibbonIndicator mInstance;

        public static RibbonIndicator Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new RibbonIndicator();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Items whose IsActive the timer sets on every tick; filled by ShowButtonIndicator and
        /// emptied by CleanButtonIndicator.
        /// </summary>
        private Collection<RibbonCommandItem> m_RibbonCommandItems;

        //This ribbon panel will be pined and the state will be restored when tutorial end
        private RibbonPanel m_ribbonPanel;

        //if this panel was not pinned originally, after tutorial, it will restore it to its original state
        private bool m_bNeedRestorePanelPinned;

        private const int m_iTimerIntervalMiliSec = 300;
        private DispatcherTimer m_flashTimer;

        private RibbonIndicator()
        {
            m_flashTimer = new DispatcherTimer();
            m_flashTimer.Tick += new EventHandler(FlashTimer_Tick);
            m_flashTimer.Interval = new TimeSpan(0, 0, 0, 0, m_iTimerIntervalMiliSec);
            m_RibbonCommandItems = new Collection<RibbonCommandItem>();

            m_bNeedRestorePanelPinned = false;
        }

        /// <summary>
        /// Runs on the dispatcher thread at every interval, setting IsActive again on each
        /// collected item while holding this instance's monitor.
        /// </summary>
        void FlashTimer_Tick(object sender, EventArgs e)
        {
            Monitor.Enter(this);
            foreach (RibbonCommandItem item in m_RibbonCommandItems)
            {
                item.IsActive = true;
            }
            Monitor.Exit(this);
        }

        /// <summary>
        /// Switches auto-hide to always showing the ribbon and updates layout before searching, so
        /// tabs and panels are present. Visible tabs are tried in order, and the first tab whose
        /// FindItem returns the command is activated and returned. If nothing matches, null is
        /// returned and ribbonTab stays null.
        /// </summary>
        private RibbonItem PrapareForRibbonIndicator(string strCmdId, out RibbonTab ribbonTab, out RibbonPanel ribbonPanel)
        {
            ribbonTab = null;
            ribbonPanel = null;
            FlowRibbonControl rbControl = FlowRibbonControl.CurrentRibbon();

            //if autohide ribbon, disable this function to display the ribbon
            rbControl.AutoHideMode = Autodesk.Internal.Windows.RibbonAutoHideMode.AlwaysShowRibbon;
            FlowRibbonControl.CurrentRibbon().UpdateLayout();
            RibbonItem item = null;

            //check in visible tabs
            foreach (RibbonTab tab in rbControl.Tabs)
            {
                if (tab.IsVisible)
                {
                    item = tab.FindItem(strCmdId, ref ribbonPanel, true);
                    if (item != null)
                    {
                        ribbonTab = tab;
                        tab.IsActive = true;
                        break;
                    }
                }
            }
            return item;
        }

        //recursive search in fold panels, list buttons, combos and checklists
        //also returns the list item that holds the found item
        private RibbonItem FindItem(string id, RibbonItemCollection col, out RibbonItem parent)
        {
            // Containers are checked before the item's own Id. parent ends up as the innermost
            // list button, combo or checklist holding the match, while fold panels pass through
            // whatever parent the inner search set. Example: fold F holding split S holding button
            // B with Id "x" returns B with parent S. Combo entries that are not RibbonItems are
            // skipped by copying the rest into a temporary collection.
            foreach (RibbonItem item in col)
            {
                RibbonFoldPanel fold = item as RibbonFoldPanel;
                if (fold != null)
                {
                    RibbonItem foundItem = FindItem(id, fold.Items, out parent);
                    if (foundItem != null)
                    {
                        return foundItem;
                    }
                }
                RibbonListButton split = item as RibbonListButton;
                if (split != null)
                {
                    RibbonItem foundItem = FindItem(id, split.Items, out parent);
                    if (foundItem != null)
                    {
                        parent = split;
                        return foundItem;
                    }
                }
                RibbonCombo combo = item as RibbonCombo;
                if (combo != null)
                {
                    RibbonItemCollection listItems = new RibbonItemCollection();
                    foreach (object listItem in combo.Items)
                    {
                        RibbonItem listRButton = listItem as RibbonItem;
                        if (listRButton != null)
                        {
                            listItems.Add(listRButton);
                        }
                    }

                    RibbonItem foundItem = FindItem(id, listItems, out parent);
                    if (foundItem != null)
                    {
                        parent = combo;
                        return foundItem;
                    }
                }
                RibbonChecklistButton checkList = item as RibbonChecklistButton;
                if (checkList != null)
                {
                    RibbonItem foundItem = FindItem(id, checkList.Items, out parent);
                    if (foundItem != null)
                    {
                        parent = checkList;
                        return foundItem;
                    }
                }

                if (string.Equals(id, item.Id))
                {
                    parent = null;
                    return item;
                }
            }
            parent = null;
            return null;
        }

        /// <summary>
        /// Does nothing for a null or empty Id. The panel found by the search is stored in
        /// m_ribbonPanel, replacing whatever an earlier call stored.
        /// </summary>
        public void ShowButtonIndicator(string strCmdId, string color)
        {
            if (string.IsNullOrEmpty(strCmdId))
            {
                return;
            }

            RibbonTab ribbonTab = null;

            RibbonItem foundItem = PrapareForRibbonIndicator(strCmdId, out ribbonTab, out m_ribbonPanel);
            // When the item lies outside the panel's main area, the panel is pinned so the item
            // stays reachable, and the flag records that cleanup must unpin it. A command item is
            // then tracked for the timer and no arrow is shown; any other item falls through to
            // the arrow logic below.
            if (m_ribbonPanel != null && !(m_ribbonPanel.Source as FlowRibbonPanelSource).IsItemInMainPanel(foundItem))
            {
                if (!m_ribbonPanel.IsPinned)
                {
                    m_bNeedRestorePanelPinned = true;
                }
                m_ribbonPanel.IsPinned = true;
                RibbonCommandItem commandItem = foundItem as RibbonCommandItem;
                if (commandItem != null)
                {
                    m_RibbonCommandItems.Add(commandItem);
                    m_flashTimer.Start();
                    return;
                }
            }

            // Button-like items get an arrow directly on their own visual.
            if (foundItem is InvFlowRibbonButton || foundItem is InvFlowRibbonToggleButton ||
                foundItem is InvFlowRibbonGallery || foundItem is InvFlowRibbonChecklistButton ||
                foundItem is InvFlowRibbonSplitButton)
            {
                ArrowPointerTool.Instance.ShowArrowPointerByCmdID(strCmdId, color);
            }
            else if (m_ribbonPanel != null && foundItem is InvFlowRibbonCommandItem)
            {
                // Other command items are searched for in the panel's flow items to find the list
                // button or combo that holds them. That parent's Current is set to the item, and
                // the arrow is placed on the parent's Id. A checklist parent or no parent shows
                // nothing.
                RibbonItem parentItem = null;
                RibbonItemCollection myCol = FlowRibbonPanelSource.FlowItems(m_ribbonPanel.Source);
                this.FindItem(strCmdId, myCol, out parentItem);

                if (parentItem != null)
                {
                    if (parentItem is RibbonListButton)
                    {
                        RibbonListButton parent = parentItem as RibbonListButton;
                        parent.Current = foundItem;
                        ArrowPointerTool.Instance.ShowArrowPointerByCmdID(parent.Id, color);
                    }
                    else if (parentItem is RibbonCombo)
                    {
                        RibbonCombo parent = parentItem as RibbonCombo;
                        parent.Current = foundItem;
                        ArrowPointerTool.Instance.ShowArrowPointerByCmdID(parent.Id, color);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Unpins the panel only if it was unpinned before ShowButtonIndicator pinned it, then
        /// resets the flag so a later show starts over.
        /// </summary>
        public void CleanButtonIndicator()
        {
            if (m_ribbonPanel != null)
            {
                if (m_bNeedRestorePanelPinned)
                {
                    m_ribbonPanel.IsPinned = false;
                }

                m_ribbonPanel = null;
                m_bNeedRestorePanelPinned = false;
            }
            
            m_RibbonCommandItems.Clear();
            if (m_flashTimer != null)
            {
                m_flashTimer.Stop();
            }

            // Hiding goes through ArrowPointerTool, so pointers opened by every key, including
            // point-based ones, are closed as well.
            ArrowPointerTool.Instance.HideArrowPointers();
        }
    }

    ///
    /// This class is responsible to manage the indicator on command button of the Ribbon of Inventor.
    ///
    internal class TutorialCommandMgr
    {
        private static TutorialCommandMgr mInstance;

        public static TutorialCommandMgr Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new TutorialCommandMgr();
                }
                return mInstance;
            }
        }

        private TutorialCommandMgr()
        { }

        /// <summary>
        /// Only null is rejected here; RibbonIndicator also returns early on an empty string.
        /// </summary>
        public void ShowButtonIndicator(string strCmdId, string color)
        {
            if (strCmdId == null)
            {
                return;
            }                      
            
            RibbonIndicator.Instance.ShowButtonIndicator(strCmdId, color);
        }

        public void CleanButtonIndicator()
        {  
            RibbonIndicator.Instance.CleanButtonIndicator();
        }
    }
}
