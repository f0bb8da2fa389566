/*
 * Creates the rule browser dialog and keeps its event handlers in step with the document it shows.
 * The constructor fills the add-in references and image tables and subscribes to dockable window,
 * undo, redo and rule-in-browser events. It registers itself when non-modal and binds the document
 * last through SetDoc. SwitchDocEvents unhooks the previous document's handlers before hooking the
 * new one's, and Detach passes it null and then unhooks everything else.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using DevExpress.Utils;
using Inventor;
using Document = Inventor.Document;
using iLogic.MainDialogs;

namespace iLogic;

internal partial class IlogicBrowserTreeEditDialog
{
    /// <summary>
    /// The rule browser of a document: its rules, named geometry, forms (the document's and the global ones) and the
    /// external rules. The non-modal one lives in the browser's dockable window and follows the active document.
    /// </summary>
    internal IlogicBrowserTreeEditDialog(Document doc, bool nonModal)
    {
        // The designer's controls must exist before the tab manager below receives its tab pages.
        InitializeComponent();

        m_ourAddin = StandardAddInServer.Instance;
        m_app = m_ourAddin.Application;
        m_nonModal = nonModal;
        m_isRuntimeOnly = m_ourAddin.RuntimeOnly;
        m_transactionEvents = iLogicCentral.Instance.TransactionEventsManager;

        m_docImageIndexes = new Dictionary<string, int>();
        m_iconIndices = new Dictionary<RuleTreeNodeType, int>();
        m_treeImageList = new ImageCollection();
        InitTreeImageList();

        uiBuilderTabs = new UiBuilderConnect.TabPageManager(m_app, TabRuleSource, tabInternalForms, tabGlobalForms);
        m_UiaObserver = new IlogicBrowserUiaObserver();

        m_dockableWindowsEvents = m_app.UserInterfaceManager.DockableWindows.Events;
        m_dockableWindowsEvents.OnShow += m_dockableWindowsEvents_OnShow;
        m_dockableWindowsEvents.OnHide += m_dockableWindowsEvents_OnHide;
        m_transactionEvents.OnUndo += m_transactionEvents_OnUndo;
        m_transactionEvents.OnRedo += m_transactionEvents_OnRedo;
        // The event is static, so the handler keeps this dialog reachable until Detach removes it.
        IlogicBrowserRuleDataEvents.RuleInBrowser += RuleInBrowserEventHandler;

        if (nonModal)
        {
            // Only a non-modal dialog is registered under DialogId, so it alone is what
            // iLogicBrowserDialogUtils.GetBrowserDialog finds.
            m_ourAddin.NonModalDlgs.Register(DialogId, this);
        }

        SetDoc(doc);
    }

    /// <summary>Hears the events of the document that the browser shows (its close and save, node renames, body changes).</summary>
    private void SwitchDocEvents(Document doc)
    {
        // Each old handler is removed and its field cleared first. Switching documents then leaves
        // the previous one feeding nothing into this dialog, and a second call finds nothing to
        // remove.
        if (m_docEvents is not null)
        {
            m_docEvents.OnClose -= m_docEvents_OnClose;
            m_docEvents.OnSave -= m_docEvents_OnSave;
            m_docEvents = null;
        }
        if (m_docBrowserEvents is not null)
        {
            m_docBrowserEvents.OnBrowserNodeLabelEdit -= OnBrowserNodeLabelEdit;
            m_docBrowserEvents = null;
        }
        if (m_partEvents is not null)
        {
            m_partEvents.OnSurfaceBodyChanged -= OnSurfaceBodyChanged;
            m_partEvents = null;
        }

        if (doc is null)
        {
            return;
        }

        m_docEvents = doc.DocumentEvents;
        m_docEvents.OnClose += m_docEvents_OnClose;
        m_docEvents.OnSave += m_docEvents_OnSave;
        m_docBrowserEvents = doc.BrowserPanes.BrowserPanesEvents;
        m_docBrowserEvents.OnBrowserNodeLabelEdit += OnBrowserNodeLabelEdit;
        // Only a part document gets the surface body handler; for any other document m_partEvents
        // stays null.
        if (doc is PartDocument part)
        {
            m_partEvents = part.PartEvents;
            m_partEvents.OnSurfaceBodyChanged += OnSurfaceBodyChanged;
        }
    }

    /// <summary>Stops hearing every event (the dialog closes).</summary>
    private void Detach()
    {
        // Passing null only unhooks the document's handlers and returns.
        SwitchDocEvents(null);
        if (m_dockableWindowsEvents is not null)
        {
            m_dockableWindowsEvents.OnShow -= m_dockableWindowsEvents_OnShow;
            m_dockableWindowsEvents.OnHide -= m_dockableWindowsEvents_OnHide;
            m_dockableWindowsEvents = null;
        }
        m_transactionEvents.OnUndo -= m_transactionEvents_OnUndo;
        m_transactionEvents.OnRedo -= m_transactionEvents_OnRedo;
        IlogicBrowserRuleDataEvents.RuleInBrowser -= RuleInBrowserEventHandler;
        IlogicBrowserNodeOperations.RuleDeleted -= IlogicBrowserNodeOperations_RuleDeleted;
        IlogicBrowserNodeOperations.RuleSuppressed -= IlogicBrowserNodeOperations_RuleSuppressed;
    }
}
