/*
 * Declares the callbacks through which the browser reports control, mouse, keyboard, selection,
 * drag, scroll and tab activity to a handler. Each call passes either a single entry, often with
 * the part that was hit, or the root when no single entry is involved. Several members return
 * values to the caller: whether a node may be renamed, its editable text and the rename result,
 * tooltip text, extended tooltips, a node id and a cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Autodesk.Inventor.UIModel.Browser
{
    interface IInvBrowserEvents
    {
        // connection events
        void OnMouseEnterBrowser(InvBrowserRoot ctrl);

        // control events
        void OnBrowserEntryCreating(InvBrowserEntry entry);

        void OnBrowserEntryDestroying(InvBrowserEntry entry);

        /// <summary>
        /// nDepth is unsigned, so a depth can never be passed as a negative value.
        /// </summary>
        void OnBrowserEntryExpanded(InvBrowserEntry entry, Boolean bExpanded, Boolean bNeedToFill, UInt32 nDepth);

        // mouse events
        void OnMouseEnter(InvBrowserEntry entry, BrowserPartEnum part);

        void OnMouseEnterBlankArea(InvBrowserRoot root);

        void OnLButtonDown(InvBrowserEntry entry, BrowserPartEnum part);

        void OnLButtonUp(InvBrowserEntry entry, BrowserPartEnum part);

        void OnRButtonDown(InvBrowserEntry entry, BrowserPartEnum part);

        /// <summary>
        /// This overload takes the root instead of an entry, so implementers handle right-clicks
        /// both with and without a hit node.
        /// </summary>
        void OnRButtonDown(InvBrowserRoot root);

        void OnDoubleClickBrowserEntry(InvBrowserEntry entry, BrowserPartEnum part);

        void OnHostedTabActive(InvBrowserRoot root, string tabId, Boolean bActive );

        bool CanRenameNode(InvBrowserEntry entry);

        string GetEditableText(InvBrowserEntry entry);

        bool RenameNode(InvBrowserEntry entry, string text);

        void OnKeyboardDelete(InvBrowserRoot root);

        void NotifyDeleteNode(InvBrowserEntry entry);

        string GetNodeToolTip(InvBrowserEntry entry, BrowserPartEnum part);

        int GetNodeId(InvBrowserEntry entry);

        void OnMouseHoverOver(InvBrowserEntry entry, BrowserPartEnum part);

        void OnContextMenu(InvBrowserRoot root) ;

        void OnInitDragDrop(InvBrowserRoot root);

        /// <summary>
        /// The default for bSelectedByRMB comes from this declaration whenever a caller uses the
        /// interface type. A caller that omits it gets false, whatever default the implementation
        /// declares.
        /// </summary>
        void OnSelectedNodes(InvBrowserRoot root, List<InvBrowserEntry> entries, bool bSelectedByRMB = false);

        void OnScroll(InvBrowserRoot root, bool bHorizontalScrollBar);

        void OnShowIPropertyDialog(InvBrowserEntry entry);

        void OnClickEditScope(InvBrowserEntry entry);

        void OnClickBlueDot(InvBrowserEntry entry);

        void InvokeAction(InvBrowserEntry entry, BrowserActionId actionId);

        Cursor OnQueryCursor(InvBrowserRoot root);

        void TryCloseContextMenu();

        InvBrowserExtendedTooltip GetNodeTextToolTip(InvBrowserEntry entry);

        InvBrowserExtendedTooltip GetNodeActionTooltip(InvBrowserEntry entry, BrowserActionId actionId);
    }
}
