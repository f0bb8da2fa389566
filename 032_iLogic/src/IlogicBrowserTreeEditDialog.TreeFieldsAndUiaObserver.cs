/*
 * Holds tree-related fields of the dialog, a pass-through for adding UI forms, and a UI automation
 * replay observer that puts the browser dialog back on its first tab when a replay starts.
 */
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace iLogic;

internal partial class IlogicBrowserTreeEditDialog
{
    #region BROWSER TREE FUNCTIONS

    /// <summary>
    /// When false, geometry drags are refused at the start and the new order is not stored at the
    /// end.
    /// </summary>
    bool _canDragInGeometryTree;
    /// <summary>
    /// Caches the image index of each document icon by type and subtype key; cleared when the image
    /// list is rebuilt.
    /// </summary>
    private Dictionary<string, int /*Imagelist index*/> m_docImageIndexes;
    /// <summary>
    /// Selection count seen by the previous TreeView_SelectionChanged call.
    /// </summary>
    private int _lastSelectionCount = 0;
    /// <summary>
    /// Node picked by a lone Ctrl+click, restored by TreeView_SelectionChanged if the next
    /// Ctrl+click change empties the selection.
    /// </summary>
    private TreeListNode _singleNodeCtrlClicked;

    #endregion BROWSER TREE FUNCTIONS

    internal void AddForm(bool globalFormWanted, string formName)
    {
        uiBuilderTabs.AddForm(globalFormWanted, formName);
    }

    /// <summary>
    /// Resets the shared dialog, if one exists, through UIA_ResetDialog when a replay starts.
    /// </summary>
    private class IlogicBrowserUiaObserver : Autodesk.UiaSupport.UiaReplayObserver
    {
        public override void OnReplayingStarted()
        {
            IlogicBrowserTreeEditDialog? form = (IlogicBrowserTreeEditDialog?)_browserDialog;
            if (form is not null)
            {
                // Reset dialog, when playback access information is turned on via the Replay.Report.
                form.UIA_ResetDialog();
            }
        }
    }
}
