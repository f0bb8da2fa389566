/*
 * The rule browser form, with tabs for document rules, named geometry, UI forms and external
 * rules. It normally lives as one shared instance inside a dockable window. EnsureDialog creates
 * it and EnsureDialogInDockableWindow embeds it; the window's show and hide events switch
 * m_visible and the target document. SetDoc keeps m_doc and its event subscriptions in step.
 * RefreshTree rebuilds the document rules tree only while the document is supported and the
 * browser visible, and GeometryTreeBuild rebuilds or removes the geometry tab. Undo and redo of
 * the add-in's own transactions reload the trees, and document, font and theme changes arrive
 * through INonModalDlg.
 */
using Autodesk.LorsaLio;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using DevExpress.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using iLogic.ExternalRules;
using iLogic.MainDialogs;
using iLogic.My.Resources;
using iLogic.Utility;
using Inventor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Document = Inventor.Document;

namespace iLogic;

internal partial class IlogicBrowserTreeEditDialog : ThemeableCommonForm, INonModalDlg
{
    // Dialog shown in the iLogic browser dockable window.
    internal const string DialogId = "TreeEdit";

    private Inventor.Application m_app;
    private Document m_doc;
    private DocumentEvents m_docEvents;
    private BrowserPanesEvents m_docBrowserEvents;
    private PartEvents m_partEvents;
    private readonly TransactionEventsManager m_transactionEvents;

    private DockableWindowsEvents m_dockableWindowsEvents;

    /// <summary>
    /// True while the browser pane is shown; the document rules tree is built only then.
    /// </summary>
    private bool m_visible;
    /// <summary>
    /// Set when the theme changed while no document was set; the document-related theme is applied
    /// at the next RefreshTree.
    /// </summary>
    private bool m_doUpdateTheme;
    /// <summary>
    /// Set at the end of OnLoad; before that, selecting the external tab does not load its tree.
    /// </summary>
    private bool m_loaded;
    private StandardAddInServer m_ourAddin;
    /// <summary>
    /// When true, closing brings the main window forward and unregisters the dialog from the
    /// non-modal list.
    /// </summary>
    private bool m_nonModal;
    /// <summary>
    /// Limits the rule menus to running, editing and copying (see MenuInitForInternal).
    /// </summary>
    private readonly bool m_isRuntimeOnly;

    private ImageCollection m_treeImageList;
    /// <summary>
    /// Image list index for each node kind, filled by InitTreeImageList.
    /// </summary>
    private Dictionary<RuleTreeNodeType, int> m_iconIndices;
    private UiBuilderConnect.TabPageManager uiBuilderTabs;

    /// <summary>
    /// The single shared browser dialog returned by EnsureDialog.
    /// </summary>
    private static Form _browserDialog;
    private IlogicBrowserUiaObserver m_UiaObserver
    {
        get;
        set;
    }

    /// <summary>
    /// A separate modal instance, created with nonModal false and disposed when closed.
    /// </summary>
    internal static void ShowModal(Inventor.Document doc)
    {
        using (var form = new IlogicBrowserTreeEditDialog(doc, false))
        {
            form.ShowDialog();
        }
    }

    /// <summary>
    /// Answers the UI Automation request with the form's accessible object, creating and
    /// registering it on first use; every other message goes to the base form.
    /// </summary>
    protected override void WndProc(ref global::System.Windows.Forms.Message m)
    {
        if (UiaObjectAccessor.IsGetUiaObject(m))
        {
            UiaAccessibleObjectBase accessible = UiaObjectAccessor.TryGetAccessible(this.Handle);
            if (accessible is null)
            {
                var formAccessible = new global::iLogic.Uia.IlogicBrowserTreeEditDialogAccessible(this, null);
                UiaObjectAccessor.AddFormAcessible(formAccessible);
                accessible = formAccessible;
            }
            m.Result = UiaCoreProviderApi.UiaReturnRawElementProvider(m.HWnd, m.WParam, m.LParam, ElementProxy.StaticWrap(accessible));
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    /// <summary>
    /// Returns the shared dialog, creating it for the active edit document as a non-top-level child
    /// window. A dialog that was hidden takes on the pane's visibility and, if that is now visible,
    /// reloads its trees.
    /// </summary>
    internal static Form EnsureDialog(Inventor.Application app)
    {
        if (_browserDialog is not null)
        {
            IlogicBrowserTreeEditDialog form = (IlogicBrowserTreeEditDialog)_browserDialog;
            if (!form.m_visible)
            {
                form.m_visible = iLogicBrowserDialogManager.PaneIsVisible;
                if (form.m_visible)
                {
                    // Load data in background without making it visible
                    form.RefreshTree(false);
                }
            }

            return _browserDialog;
        }

        _browserDialog = new IlogicBrowserTreeEditDialog(app.ActiveEditDocument, true)
        {
            ShowIcon = false,
            SizeGripStyle = SizeGripStyle.Hide,
            TopLevel = false
        };

        return _browserDialog;
    }

    /// <summary>
    /// Set once the dialog has been embedded, so later calls only make sure the dialog exists.
    /// </summary>
    private static bool _dialogIsInWindow;
    /// <summary>
    /// Nothing is embedded until the dockable window exists. The dockable window is shown only if
    /// the browser was wanted or already visible.
    /// </summary>
    internal static void EnsureDialogInDockableWindow(Inventor.Application app)
    {
        EnsureDialog(app);

        if (_dialogIsInWindow)
        {
            return;
        }

        var dockableWindow = iLogicBrowserDockableWindow.DockableWindow;
        if (dockableWindow is null)
        {
            return;
        }

        var dialog = (IlogicBrowserTreeEditDialog)_browserDialog;

        // Call SetDoc before AddChild.
        dialog.SetDoc(app.ActiveEditDocument);

        var dialogVisible = iLogicBrowserDialogManager.VisibilityWanted(app)
            || iLogicBrowserDialogManager.PaneIsVisible;
        dockableWindow.AddChild(dialog.Handle);
        dialog.Visible = true;
        dialog.m_visible = dialogVisible;

        _dialogIsInWindow = true;

        if (dialogVisible)
        {
            dockableWindow.Visible = true;
        }
        // The dialog can be started even if the iLogic Browser tab is not activated,
        // so the synchronization context has to be updated here.
        AddinSettings? addinSettings = iLogicCentral.Instance.CommonSettings as AddinSettings;
        addinSettings?.UpdateSynchronizationContext();
        iLogicCentral.Instance.DelayedRuleRunner.UpdateSynchronizationContext();
    }

    /// <summary>
    /// Answers outside requests for the browser's own instance of a rule, only for the active edit
    /// document and only when a matching node exists.
    /// </summary>
    private void RuleInBrowserEventHandler(object sender, RuleInBrowserEventArgs e)
    {
        if (m_doc is not null && e.Document == m_app.ActiveEditDocument)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode? node = FindRuleNodeForOutOfProcess(e.InputRule);
            if (node is not null)
            {
                e.RuleFromBrowser = node.Tag as RuleStorage.RuleInDocument;
            }
        }
    }

    /// <summary>
    /// Before the browser pane shows, marks it visible and rebuilds both trees for the active edit
    /// document.
    /// </summary>
    private void m_dockableWindowsEvents_OnShow(DockableWindow dockableWindow, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;

        if (beforeOrAfter != EventTimingEnum.kBefore)
        {
            return;
        }

        if (!iLogicBrowserDockableWindow.IsOurWindow(dockableWindow))
        {
            return;
        }

        m_visible = true;
        iLogicBrowserDialogManager.PaneIsVisible = true;

        // Main UI
        RefreshTree((Document)StandardAddInServer.Instance.Application.ActiveEditDocument, false);
        // Geometry UI
        GeometryTreeBuild(false, true, false);
    }

    /// <summary>
    /// Before the pane hides, drops the document so its events are no longer handled while hidden.
    /// </summary>
    private void m_dockableWindowsEvents_OnHide(DockableWindow dockableWindow, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;

        if (beforeOrAfter != EventTimingEnum.kBefore)
        {
            return;
        }

        if (!iLogicBrowserDockableWindow.IsOurWindow(dockableWindow))
        {
            return;
        }

        SetDoc(null);

        m_visible = false;
        iLogicBrowserDialogManager.PaneIsVisible = false;
    }

    /// <summary>
    /// A document qualifies when it can hold iLogic objects and the active environment is not the
    /// named drawing view environment.
    /// </summary>
    private bool CurrentDocIsSupported
    {
        get { return m_doc is not null && DocOfInterest.DocCanHaveIlogicObjects(m_doc) && m_app.ActiveEnvironment.InternalName != "DLxDrawingCustomViewEnvironment"; }
    }

    public Document Document
    {
        get { return m_doc; }
    }

    /// <summary>
    /// Event subscriptions and the UI forms target change only when the document changes. Whether
    /// the rule panel shows is recomputed on every call, because support also depends on the active
    /// environment.
    /// </summary>
    private void SetDoc(Document doc)
    {
        if (m_doc != doc)
        {
            // Switch event connections:
            SwitchDocEvents(doc);

            // Target document is changed,
            // so the UI Builder tabs need to change the target document:
            if (uiBuilderTabs is not null)
            {
                uiBuilderTabs.Document = doc;
            }
        }

        m_doc = doc;

        TableLayoutPanel2.Visible = CurrentDocIsSupported;
    }
    #region Events

    public bool SurfaceBodyChanged { get; set; }

    private void OnSurfaceBodyChanged(NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        SurfaceBodyChanged = true;
    }

    // Object types whose renamed browser nodes are checked against the entity names.
    private static readonly int[] s_entityObjectTypes = { 83887616, 83887776, 83891200, 83891360, 83893504, 83893664 };

    /// <summary>
    /// After a model browser node is renamed, checks the new label against the existing entity
    /// names, ignoring case. On a clash it shows an error and undoes the last transaction;
    /// otherwise it rebuilds the geometry tree. Only native objects whose type is in
    /// s_entityObjectTypes are checked, and the event is always reported as handled.
    /// </summary>
    private void OnBrowserNodeLabelEdit(
        object browserNodeDefinition,
        string newLabel,
        EventTimingEnum beforeOrAfter,
        NameValueMap context,
        out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventHandled;

        if (beforeOrAfter != EventTimingEnum.kAfter)
            return;

        if (m_doc is null)
        {
            return;
        }

        var nativeBD = browserNodeDefinition as NativeBrowserNodeDefinition;
        if (nativeBD is null)
        {
            return;
        }

        // Reading NativeObject can throw; such nodes are skipped.
        object NativeObject;
        try
        {
            NativeObject = nativeBD.NativeObject;
        }
        catch
        {
            // The node has no native object.
            return;
        }

        ObjectTypeEnum objectType = CadObjectUtil.GetObjectType(NativeObject);
        if (!s_entityObjectTypes.Contains((int)objectType))
        {
            return;
        }

        EntityNameStorage.EntityNameListAttributeSet namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, null);
        List<string> allNames = namesSet.GetNames();
        if (allNames.Any(s => s.Equals(newLabel, StringComparison.OrdinalIgnoreCase)))
        {
            string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.NamedEntityConflict, newLabel);
            Autodesk.Windows.TaskDialog dlg = new() { WindowTitle = StringsA1.Rename, MainInstruction = message, CommonButtons = Autodesk.Windows.TaskDialogCommonButtons.Cancel, MainIcon = Autodesk.Windows.TaskDialogIcon.Error };
            dlg.Show();
            m_app.TransactionManager.UndoTransaction();
            return;
        }

        GeometryTreeBuild(rebuildAll: true);
    }

    /// <summary>
    /// Before the document closes, the dialog lets go of it.
    /// </summary>
    private void m_docEvents_OnClose(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
    {
        HandlingCode = HandlingCodeEnum.kEventNotHandled;

        if (BeforeOrAfter != EventTimingEnum.kBefore)
        {
            return;
        }

        SetDoc(null);
    }

    #endregion

    /// <summary>
    /// Rebuilds the document rules tree for the current document, then the geometry tree.
    /// </summary>
    public void RefreshTree(bool docChanged = false)
    {
        RefreshTree(m_doc, docChanged);
        GeometryTreeBuild(docChanged: docChanged);
    }

    /// <summary>
    /// Nodes are cleared and SetDoc runs before the visibility check, so a hidden browser ends up
    /// empty but still tracks the document.
    /// </summary>
    private void RefreshTree(Document doc, bool docChanged = false)
    {
        if (docChanged)
        {
            // Previously made edits are destroyed.
            TreeViewInternal.ClearTreelistState();
            TreeViewInternal.EnsureFindPanelHidden();
            // Changing the doc invalidates the accessibility trees
            global::iLogic.Uia.IlogicBrowserTreeEditDialogAccessible.RefreshAccessibleTree(this);
        }
        global::iLogic.Uia.IlogicBrowserTreeEditDialogAccessible.RefreshAccessibleTree(this);
        TreeViewInternal.Nodes.Clear();
        SetDoc(doc);

        // A theme change postponed while no document was set is applied now.
        if (m_doUpdateTheme)
        {
            m_doUpdateTheme = false;
            ResetDocRelatedControlTheme();
        }

        if (CurrentDocIsSupported && m_visible)
        {
            TreeBuild();
        }
    }

    public void ReloadInternalFormsTabIfRequired()
    {
        uiBuilderTabs.ReloadInternalPageIfRequired();
    }

    /// <summary>
    /// The title label is reset to 9-point bold in the new font family.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);

        // Keep title bold
        if (label1 is not null)
        {
            var boldFont = new System.Drawing.Font(Font.FontFamily, 9, System.Drawing.FontStyle.Bold);
            label1.Font = boldFont;
        }
    }

    /// <summary>
    /// The menu is torn down and the dialog detached before the base closing logic runs.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        TreeMenuClose();

        if (m_nonModal)
        {
            WindowsFormsUtils.SetForeground(new IntPtr(m_app.MainFrameHWND));
            m_ourAddin.NonModalDlgs.Unregister(DialogId);
        }
        Detach();

        base.OnFormClosing(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        m_iconIndices.Clear();
        m_treeImageList.Dispose();

        if (uiBuilderTabs is not null)
        {
            uiBuilderTabs.Dispose();
        }

        iLogicBrowserDockableWindow.DestroyDockableWindow();

        base.OnFormClosed(e);
    }

    /// <summary>
    /// The menu is created before any tree is built. The last used tab is restored before
    /// TreeBuild, and the external tree loads here only when that tab is the external one. The rule
    /// event handlers are hooked last, just before m_loaded is set.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        foreach (XtraTabPage tabPage in TabRuleSource.TabPages)
        {
            if (CommonFormProperties.CommonWindowFont is not null)
            {
                tabPage.Appearance.Header.Font = CommonFormProperties.CommonWindowFont;
            }
            ApplyTheme(tabPage);
        }

        TreeMenuInit();

        // Select the last used rules tab:
        string lastUsedTabPageName = Properties.Settings.Default.iLogicBrowserTabPageName;
        if (!string.IsNullOrEmpty(lastUsedTabPageName))
        {
            for (int i = 0; i < TabRuleSource.TabPages.Count; ++i)
            {
                var tabPage = TabRuleSource.TabPages[i];
                if (tabPage.Name == lastUsedTabPageName)
                {
                    TabRuleSource.SelectedTabPage = tabPage;
                    break;
                }
            }
        }

        TreeBuild();

        if (TabRuleSource.SelectedTabPage == TabExternal)
        {
            RefreshExternalRuleTree();
        }

        // Build and select the geometry tree tab, if some geometry exists in the document:
        GeometryTreeBuild();

        IlogicBrowserNodeOperations.RuleDeleted += IlogicBrowserNodeOperations_RuleDeleted;
        IlogicBrowserNodeOperations.RuleSuppressed += IlogicBrowserNodeOperations_RuleSuppressed;

        m_loaded = true;
    }

    /// <summary>
    /// Rebuilds every icon from the light or dark resource set and assigns the list to the trees.
    /// Cached document icon indices are dropped because their images are cleared too.
    /// </summary>
    private void InitTreeImageList()
    {
        m_docImageIndexes.Clear();

        m_treeImageList.Images.Clear();
        m_treeImageList.SetImageListHeightFromFont(TreeViewInternal.Font);

        var resMan = GetImageResourceManager();

        void AddBitmap(RuleTreeNodeType type, string name)
        {
            m_iconIndices[type] = TreeUtil.AddTreeImage(resMan.GetObject(name) as Bitmap, m_treeImageList);
        }

        // Rule node kind.
        AddBitmap(RuleTreeNodeType.Root, "topnode");
        AddBitmap(RuleTreeNodeType.Rule, "rule_enabled");
        AddBitmap(RuleTreeNodeType.SuppressedRule, "rule_suppressed");
        AddBitmap(RuleTreeNodeType.CodeblocksRule, "rule_enabled_codeblocks");
        AddBitmap(RuleTreeNodeType.CodeblocksSuppressedRule, "rule_suppressed_codeblocks");
        AddBitmap(RuleTreeNodeType.Directory, "folder_open_node");
        AddBitmap(RuleTreeNodeType.CloseFolder, "folder_closed_node");
        // Geometry kind.
        AddBitmap(RuleTreeNodeType.EntityFace, "geometry_face");
        AddBitmap(RuleTreeNodeType.EntityFaceInvisible, "geometry_face_invisible");
        AddBitmap(RuleTreeNodeType.EntityEdge, "geometry_edge");
        AddBitmap(RuleTreeNodeType.EntityEdgeInvisible, "geometry_edge_invisible");
        AddBitmap(RuleTreeNodeType.EntityVertex, "geometry_vertex");
        AddBitmap(RuleTreeNodeType.EntityVertexInvisible, "geometry_vertex_invisible");
        // The name conflict icon is the system warning icon rather than a themed resource.
        m_iconIndices[RuleTreeNodeType.EntityNameConflict] = TreeUtil.AddTreeImage(SystemIcons.Warning, m_treeImageList);
        // State.
        AddBitmap(RuleTreeNodeType.EntitySuppressed, "geometry_suppressed");

        TreeViewInternal.StateImageList = m_treeImageList;
        TreeViewGeom.SelectImageList = m_treeImageList;
        TreeViewGeom.StateImageList = m_treeImageList;
    }

    private ResourceManager GetImageResourceManager()
    {
        if (!ThemeState.IsDarkTheme)
        {
            // Use light theme images for light theme
            return Resources.LightImages.ResourceManager;
        }

        // Otherwise use dark theme images
        return Resources.DarkImages.ResourceManager;
    }

    /// <summary>
    /// Caches one icon per document type and subtype. Unknown types and documents without a bitmap
    /// fall back to the root icon and are not cached.
    /// </summary>
    private int GetDocImageIndex()
    {
        InventorDocType docType = CadDocUtil.GetInventorDocType(m_doc);
        string imageKey = docType.ToString() + m_doc.SubType;

        if (m_docImageIndexes.TryGetValue(imageKey, out int index))
            return index;

        // If we cannot determine document type, return the root icon.
        if (docType == InventorDocType.kUnknownDocument)
            return m_iconIndices[RuleTreeNodeType.Root];

        Bitmap iconBitmap = DocModelBrowser.GetDocBitmap(m_doc);
        if (iconBitmap is null)
            return m_iconIndices[RuleTreeNodeType.Root];

        int iconIndex = TreeUtil.AddTreeImage(iconBitmap, m_treeImageList);
        m_docImageIndexes[imageKey] = iconIndex;
        return iconIndex;
    }

    /// <summary>
    /// Adds the document node, but only a document with rules gets the document as Tag, child nodes
    /// and expansion. A null Tag on the root is how the menu recognizes a document without rules.
    /// EndUpdate also runs on the early return.
    /// </summary>
    private void TreeBuild()
    {
        if (!CurrentDocIsSupported)
            return;

        TreeViewInternal.BeginUpdate();
        try
        {
            var rootNode = TreeViewInternal.AppendNode(new[] { DocModelBrowser.GetBrowserDisplayName(m_doc) }, null);
            rootNode.StateImageIndex = GetDocImageIndex();

            var rulesInDoc = new RuleStorage.DocumentRuleList(m_doc);
            if (!rulesInDoc.HasRules)
                return;

            rootNode.Tag = m_doc;
            TreeBuildFromParent(rulesInDoc, rootNode);
            rootNode.Expand();
        }
        finally
        {
            TreeViewInternal.EndUpdate();
            TreeViewInternal.ClearAutomaticSelection();
        }
    }

    /// <summary>
    /// Called after a save; the text is changed only when the display name differs.
    /// </summary>
    private void RefreshTopNodeName()
    {
        if (TreeViewInternal.Nodes.Count == 0 || m_doc is null)
        {
            return;
        }

        // Set the document name.
        var rootNode = TreeViewInternal.Nodes[0];
        string name = DocModelBrowser.GetBrowserDisplayName(m_doc);
        if (rootNode.GetDisplayText(0) != name)
        {
            rootNode.SetValue(0, name);
            // File > Save As changes name.
            TreeViewInternal.UpdateWidth(false);
        }
    }

    /// <summary>
    /// Appends one node per rule, in document order, with the icon for its kind and suppression
    /// state.
    /// </summary>
    private void TreeBuildFromParent(RuleStorage.DocumentRuleList rulesInDoc, DevExpress.XtraTreeList.Nodes.TreeListNode? parentNode)
    {
        RuleStorage.RuleInDocument? ruleInEditorFromBrowser = null;

        RuleInEditorEventArgs ruleInEditor = IlogicBrowserRuleDataEvents.GetRuleInEditor();
        var ruleInEditorDocFromBrowser = ruleInEditor.Document;
        if (ruleInEditorDocFromBrowser == m_doc)
        {
            ruleInEditorFromBrowser = ruleInEditor.Rule as RuleStorage.RuleInDocument;
        }

        foreach (RuleStorage.RuleInDocument rule in rulesInDoc)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode? treeNode = parentNode.TreeList.AppendNode(new[] { rule.Name }, parentNode);

            // special case. When calling Edit from the 'Browser', the TreeViewInternal view is reloaded by iLogicRuleBrowserNotify.
            // And the 'In Editor' state looses is rule state/content from the editor.
            // To address that, we insert the 'rule_in_editor' from the 'Editor' in the 'TreeViewInternal'
            if (ruleInEditorFromBrowser is not null && ruleInEditorFromBrowser.Name == rule.Name)
            {
                treeNode.Tag = ruleInEditorFromBrowser;
            }
            else
            {
                // As usual
                treeNode.Tag = rule;
            }

            RuleTreeNodeType nodeType = rule.IsCodeblocks ? (rule.Suppressed ? RuleTreeNodeType.CodeblocksSuppressedRule : RuleTreeNodeType.CodeblocksRule) : rule.Suppressed ? RuleTreeNodeType.SuppressedRule : RuleTreeNodeType.Rule;
            int imgIdx = m_iconIndices[nodeType];
            treeNode.StateImageIndex = imgIdx;
        }
    }

    #region "Geometry tree"

    /// <summary>
    /// Removes the geometry tab for drawings, and when the edited object is a flat pattern or no
    /// names exist, unless names can be migrated. Otherwise the tab is inserted and built only
    /// while selected; with activeGeomTab an unselected tab is selected instead, and
    /// TabRuleSource_Selected then builds it. Without rebuildAll, the names and leaked names saved
    /// in TreeViewGeom.Tag are compared, and an unchanged tree is kept.
    /// </summary>
    public void GeometryTreeBuild(bool activeGeomTab = false, bool rebuildAll = true, bool docChanged = false)
    {
        if (docChanged)
        {
            // Previously made edits are destroyed.
            TreeViewGeom.ClearTreelistState();
            TreeViewGeom.EnsureFindPanelHidden();
        }

        if (rebuildAll)
        {
            TreeViewGeom.Nodes.Clear();
        }

        if (m_doc is null)
            return;

        var namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, m_app);
        var names = namesSet.GetNames();
        // Drawing documents do not support geometry names.
        // Flat Pattern documents reference persistent names of the part,
        // but FlatPattern.Graphics.Vertices cannot return a valid access path
        // to create a valid proxy object for them (CreateGraphicsProxy)...
        if (m_doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject ||
            ((m_app.ActiveEditObject is FlatPattern || names.Count == 0) && !namesSet.MigrateETONames(false)))
        {
            if (TabRuleSource.TabPages.Contains(TabGeometry))
            {
                TabRuleSource.TabPages.Remove(TabGeometry);
            }

            return;
        }

        if (!TabRuleSource.TabPages.Contains(TabGeometry))
        {
            // Inserted at index 1, right after the document rules tab.
            TabRuleSource.TabPages.Insert(1, TabGeometry);
        }

        if (activeGeomTab)
        {
            if (TabRuleSource.SelectedTabPage != TabGeometry)
            {
                TabRuleSource.SelectedTabPage = TabGeometry;
                return;
            }
        }
        else
        {
            if (TabRuleSource.SelectedTabPage != TabGeometry)
                return;
        }

        // Reached without names only when migration is possible; the tree stays empty so its menu
        // offers migration.
        if (names.Count == 0)
        {
            TreeViewGeom.Nodes.Clear();
            return;
        }

        HashSet<string>? leakedNames = namesSet.GetLeakedNames();
        if (!rebuildAll)
        {
            // Note: Fix for leaked names. The sketch is maybe not updated yet.
            if (TreeViewGeom.Tag is not null)
            {
                var data = TreeViewGeom.Tag as Tuple<List<string>, HashSet<string>>;
                // The tree is kept when the names match in order and the leaked sets are both null
                // or hold the same names.
                if (data.Item1.SequenceEqual(names))
                {
                    if (data.Item2 is null && leakedNames is null)
                    {
                        return;
                    }
                    if (data.Item2 is not null && leakedNames is not null && data.Item2.SetEquals(leakedNames))
                    {
                        return;
                    }
                }
            }
            TreeViewGeom.Nodes.Clear();
        }

        TreeViewGeom.BeginUpdate();

        var rootNode = TreeViewGeom.AppendNode(new[] { StringsA1.NamedGeometry }, null);
        rootNode.SelectImageIndex = rootNode.ImageIndex = m_iconIndices[RuleTreeNodeType.Directory];
        rootNode.Tag = StringsA1.NamedGeometry;

        var naming = new EntityNameStorage.EntityNaming(namesSet);

        foreach (string name in names)
        {
            var node = rootNode.TreeList.AppendNode(new[] { name }, rootNode);
            RuleTreeNodeType nodeKind = GetEntityNodeType(namesSet, name);

            node.SelectImageIndex = node.ImageIndex = m_iconIndices[nodeKind];

            if (leakedNames is not null && leakedNames.Contains(name))
            {
                // Leaked names are drawn grey and struck through by TreeViewGeom_NodeCellStyle;
                // conflicting names are drawn red, with a warning state icon and a tooltip.
                node.Tag = "LeakedName";
            }
            else
            {
                if (naming.ConflictWithWorkFeatureName(name))
                {
                    node.Tag = "ConflictName";
                    node.StateImageIndex = m_iconIndices[RuleTreeNodeType.EntityNameConflict];
                }
                else
                {
                    node.StateImageIndex = -1;
                }
            }
        }

        rootNode.Expand();
        // Snapshot read by the rebuildAll = false check above.
        TreeViewGeom.Tag = new Tuple<List<string>, HashSet<string>>(names, leakedNames);
        TreeViewGeom.EndUpdate();
        TreeViewGeom.ClearAutomaticSelection();
    }

    /// <summary>
    /// Picks the icon kind from the entity's proxy type and its label visibility. A missing entity
    /// or any other type asserts in debug builds and returns EntitySuppressed.
    /// </summary>
    internal static RuleTreeNodeType GetEntityNodeType(EntityNameStorage.EntityNameListAttributeSet namesSet, string name)
    {
        bool visible = namesSet.IsLabelVisible(null, name);

        object vertexProxy = namesSet.GetEntity(name);
        if (vertexProxy is null)
        {
            Debug.Assert(false);
            return RuleTreeNodeType.EntitySuppressed;
        }

        RuleTreeNodeType nodeKind;
        switch (CadObjectUtil.GetObjectType(vertexProxy))
        {
            case ObjectTypeEnum.kFaceProxyObject:
                nodeKind = visible ? RuleTreeNodeType.EntityFace : RuleTreeNodeType.EntityFaceInvisible;
                break;
            case ObjectTypeEnum.kEdgeProxyObject:
                nodeKind = visible ? RuleTreeNodeType.EntityEdge : RuleTreeNodeType.EntityEdgeInvisible;
                break;
            case ObjectTypeEnum.kVertexProxyObject:
                nodeKind = visible ? RuleTreeNodeType.EntityVertex : RuleTreeNodeType.EntityVertexInvisible;
                break;
            default:
                Debug.Assert(false);
                nodeKind = RuleTreeNodeType.EntitySuppressed;
                break;
        }
        return nodeKind;
    }
    #endregion

    #region CONTROL EVENTS

    private void OK_Button_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void Cancel_Button_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Rejects the edit with ApplyLabelChange's error text. Nodes without a Tag, and null values,
    /// are not validated.
    /// </summary>
    private void TreeViewInternal_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
    {
        DevExpress.XtraTreeList.Nodes.TreeListNode? node = (sender as DevExpress.XtraTreeList.TreeList).FocusedNode;
        if (e.Value is null || node is null || node.Tag is null)
        {
            return;
        }

        string errorText = "";
        string? newLabel = e.Value as string;

        if (!ApplyLabelChange(node, newLabel, ref errorText))
        {
            e.Valid = false;
            e.ErrorText = errorText;
        }
        else
        {
            // Apply the string with trimmed white-space characters.
            // DevExpress components keep even the whitespace from the clipboard.
            string newValue = newLabel.Trim();
            if (newValue != newLabel)
            {
                e.Value = newValue;
            }
        }
    }

    /// <summary>
    /// The external tab returns the selected external rule; any other tab the selected document
    /// rule.
    /// </summary>
    internal ILmiRule? GetSelectedRule()
    {
        if (TabRuleSource.SelectedTabPage == TabExternal)
        {
            return GetSelectedExternalRule();
        }
        return GetSelectedDocumentRule();
    }

    /// <summary>
    /// Runs the add-in's EditRule command.
    /// </summary>
    private void EditRule()
    {
        var cmdBtn = (ButtonDefinition)m_ourAddin.GetCommandButton("EditRule").ButtonDefinition;
        cmdBtn.Execute();
    }

    /// <summary>
    /// Double-click edits only when a single document rule is selected.
    /// </summary>
    private void TreeView1_DoubleClick(object sender, EventArgs e)
    {
        if (TreeViewInternal.Selection.Count > 1)
        {
            return;
        }
        if (GetSelectedDocumentRule() is null)
        {
            return;
        }
        EditRule();
    }

    private RuleStorage.RuleInDocument? GetSelectedDocumentRule()
    {
        if (TreeViewInternal.SelectedNode is null || TreeViewInternal.SelectedNode.Tag is null)
            return null;

        return TreeViewInternal.SelectedNode.Tag as RuleStorage.RuleInDocument;
    }

    private void ButtonRefresh_Click(object sender, EventArgs e)
    {
        RefreshTree();
    }

    /// <summary>
    /// The external tree loads on its first visit after OnLoad, and the geometry tree is rebuilt on
    /// every visit. The tab name is saved so OnLoad can restore it.
    /// </summary>
    private void TabRuleSource_Selected(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
        if (e.Page == TabExternal)
        {
            //if the external tree has not yet loaded, refresh the thing
            if (m_loaded && !externalTreeLoaded)
                RefreshExternalRuleTree();
        }
        else if (e.Page == TabGeometry)
        {
            GeometryTreeBuild();
        }

        Properties.Settings.Default.iLogicBrowserTabPageName = TabRuleSource.SelectedTabPage.Name;
    }

    #region Transaction events

    private void m_transactionEvents_OnUndo(object sender, TransactionEventArgs eventArgs)
    {
        OnUndoOrRedo(eventArgs, isUndo: true);
    }

    private void m_transactionEvents_OnRedo(object sender, TransactionEventArgs eventArgs)
    {
        OnUndoOrRedo(eventArgs, isUndo: false);
    }

    /// <summary>
    /// Only transactions the add-in recorded reload the browser and the internal forms page. The
    /// geometry tree is rebuilt at the end unless the rules were reloaded while the geometry tab is
    /// selected, because RefreshTree has already built it then.
    /// </summary>
    private void OnUndoOrRedo(TransactionEventArgs eventArgs, bool isUndo)
    {
        bool doUpdateDlg = true;

        if (m_ourAddin.TransactionIds.ContainsIdInRange(eventArgs))
        {
            IlogicBrowserRuleDataEvents.OnBrowserReload(m_doc, eventArgs, isUndo);

            RefreshTree();

            if ( TabRuleSource.SelectedTabPage == TabGeometry)
            {
                doUpdateDlg = false;
            }

            if (m_visible)
            {
                uiBuilderTabs.ReloadInternalPage();
            }

            if (m_doc is not null)
            {
                m_ourAddin.iLogicCentral.EventsConnector.EnsureHandlersIfHasInterest(m_doc);
            }
        }

        if (doUpdateDlg)
        {
            GeometryTreeBuild();
        }
    }

    #endregion

    /// <summary>
    /// Runs at both before and after timings.
    /// </summary>
    private void m_docEvents_OnSave(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
    {
        HandlingCode = HandlingCodeEnum.kEventNotHandled;

        RefreshTopNodeName();
    }

    #endregion CONTROL EVENTS

    #region INonModalDlg

    bool INonModalDlg.IsVisible
    {
        get
        {
            return iLogicBrowserDockableWindow.IsVisible();
        }
    }

    bool INonModalDlg.IsDisposed
    {
        get
        {
            return IsDisposed;
        }
    }

    void INonModalDlg.Close()
    {
        Detach();
        iLogicBrowserDockableWindow.DestroyDockableWindow();
    }

    /// <summary>
    /// Only compares the documents; nothing is closed here.
    /// </summary>
    bool INonModalDlg.CloseIfIsDocument(Document doc)
    {
        if (doc == m_doc)
        {
            return true;
        }

        return false;
    }

    void INonModalDlg.SwitchDocument(Document doc)
    {
        if (doc != m_doc)
        {
            // RefreshTree with docChanged clears the editing state and find panel of the document
            // rules tree and the geometry tree.
            SetDoc(doc);
            RefreshTree(docChanged: true);
        }
        // Do this even if the active document is the same.
        // Need it because browser tree is not reloaded (to keep it invisible).
        IlogicBrowserRuleDataEvents.OnDocumentActivated(doc, FindInternalRule);
    }

    void INonModalDlg.ResetFont()
    {
        UpdateFont();
        UpdateTreeViewsFont();
    }

    /// <summary>
    /// Rebuilds the icons and reapplies the theme to the form, tabs, menu and forms tabs within one
    /// tab update. The document icon and geometry tree are refreshed now, or at the next
    /// RefreshTree if no document is set. The external tree is rebuilt so its nodes pick up the new
    /// icons.
    /// </summary>
    void INonModalDlg.ResetTheme()
    {
        TabRuleSource.BeginUpdate(); // to update images
        InitTreeImageList();

        WinFormsTheme.ApplyTheme(this);

        foreach (XtraTabPage tabPage in TabRuleSource.TabPages)
        {
            ApplyTheme(tabPage);
        }

        UpdateMenuTheme();

        uiBuilderTabs.ApplyTheme();

        TabRuleSource.EndUpdate(); // to update images

        if (m_doc is not null)
        {
            ResetDocRelatedControlTheme();
        }
        else
        {
            m_doUpdateTheme = true;
        }

        RefreshExternalRuleTree();
    }

    /// <summary>
    /// Re-adds the document icon for the new image list and rebuilds the geometry tree.
    /// </summary>
    private void ResetDocRelatedControlTheme()
    {
        TabRuleSource.BeginUpdate(); // to update images
        GetDocImageIndex();
        GeometryTreeBuild();
        TabRuleSource.EndUpdate(); // to update images
    }

    private void ApplyTheme(XtraTabPage tab)
    {
        tab.BackColor = ThemeState.BrowserBackgroundColor;
        tab.ForeColor = ThemeState.BrowserTextColor;
    }

    private void UpdateTreeViewsFont()
    {
        TreeViewInternal.UpdateFont();
        TreeViewGeom.UpdateFont();
        TreeViewExternal.UpdateFont();
    }
    #endregion INonModalDlg

    private void helpIcon_Click(object sender, EventArgs e)
    {
        Autodesk.iLogic.Common.Utility.HelpUtility.ShowHelpTopic(m_app.HelpManager, "Rule_Browser.htm", this);
    }

    /// <summary>
    /// Keeps the help icon square.
    /// </summary>
    private void OnTitleResize(object sender, EventArgs e)
    {
        helpIcon.Width = helpIcon.Height;
    }

    /// <summary>
    /// Directory nodes show the open-folder icon while expanded.
    /// </summary>
    private void TreeViewExternal_AfterExpand(object sender, NodeEventArgs e)
    {
        if (e.Node.Tag is TreeNodeTag nodeTag)
        {
            if (nodeTag.IsDirectory)
            {
                e.Node.StateImageIndex = m_iconIndices[RuleTreeNodeType.Directory];
            }
        }
    }

    /// <summary>
    /// Directory nodes show the closed-folder icon while collapsed.
    /// </summary>
    private void TreeViewExternal_AfterCollapse(object sender, NodeEventArgs e)
    {
        if (e.Node.Tag is TreeNodeTag nodeTag)
        {
            if (nodeTag.IsDirectory)
            {
                e.Node.StateImageIndex = m_iconIndices[RuleTreeNodeType.CloseFolder];
            }
        }
    }

    /// <summary>
    /// Shows the conflict tooltip with the node's name over cells tagged "ConflictName".
    /// </summary>
    private void toolTipControllerGeom_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
        var tree = e.SelectedControl as DevExpress.XtraTreeList.TreeList;
        if (tree is not null)
        {
            DevExpress.XtraTreeList.TreeListHitInfo hit = tree.CalcHitInfo(e.ControlMousePosition);
            if (hit.HitInfoType == HitInfoType.Cell && hit.Node.Tag is not null)
            {
                var s = hit.Node.Tag as string;
                if (!string.IsNullOrEmpty(s) && s == "ConflictName")
                {
                    object obj = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                    string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, ExceptionMsgs.NamedEntityConflictTooltip, hit.Node.GetDisplayText(0));
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(obj, text);
                }
            }
        }
    }

    private void TreeViewGeom_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
    {
        var tag = e.Node.Tag as string;
        if (string.IsNullOrEmpty(tag))
        {
            return;
        }

        if (tag == "LeakedName")
        {
            e.Appearance.ForeColor = System.Drawing.Color.Gray;
            e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Strikeout;
        }
        else if (tag == "ConflictName")
        {
            e.Appearance.ForeColor = System.Drawing.Color.Red;
        }
    }

    /// <summary>
    /// A click while no node is focused clears the model selection, in the active document when
    /// editing in place.
    /// </summary>
    private void TreeViewGeom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (TreeViewGeom.FocusedNode is null)
        {
            using (new CommonTreeListLostFocusDisabler(TreeViewGeom))
            {
                if (m_doc != m_app.ActiveDocument)
                {
                    ((Document)m_app.ActiveDocument).SelectSet.Clear();
                }
                else
                {
                    m_doc.SelectSet.Clear();
                }
            }
        }
    }

    private void TreeViewInternal_ShowingEditor(object sender, CancelEventArgs e)
    {
        // The document node cannot be renamed.
        if (TreeViewInternal.FocusedNode is null || TreeViewInternal.FocusedNode.Level == 0)
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Ctrl+F opens the find panel of the selected tab's tree when that tree allows it; the forms
    /// tabs have no tree.
    /// </summary>
    private void TabRuleSource_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Modifiers == Keys.Control && e.KeyCode == Keys.F)
        {
            XtraTabPage? tab = TabRuleSource.SelectedTabPage;
            CommonTreeList? tree = null;

            if (tab == TabInternalRules)
            {
                tree = TreeViewInternal;
            }
            else if (tab == TabExternal)
            {
                tree = TreeViewExternal;
            }
            else if (tab == TabGeometry)
            {
                tree = TreeViewGeom;
            }

            if (tree is not null && tree.OptionsFind.AllowFindPanel)
            {
                tree.ShowFindPanel();
                e.Handled = e.SuppressKeyPress = true;
            }
        }
    }

    /// <summary>
    /// Deselects the top-level node whenever more than one node is selected. When a Ctrl+left click
    /// selects one node from an empty selection (seen as EndSelect on the call stack), that node is
    /// remembered; if a following Ctrl+left change empties the selection, it is selected again. Any
    /// other change forgets the node.
    /// </summary>
    private void TreeView_SelectionChanged(object sender, EventArgs e)
    {
        var tree = (CommonTreeList)sender;
        if (tree.Selection.Count > 1 && tree.Nodes[0].Selected)
        {
            tree.Nodes[0].Selected = false;
        }

        bool skipLostSelectionState = false;
        if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left
            && System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
        {
            if (tree.Selection.Count == 1 && _lastSelectionCount == 0 && System.Environment.StackTrace.Contains("EndSelect"))
            {
                _singleNodeCtrlClicked = tree.Selection[0];
                skipLostSelectionState = true;
            }
            else if (tree.Selection.Count == 0 && _singleNodeCtrlClicked is not null)
            {
                _singleNodeCtrlClicked.Selected = true;
            }
        }
        if (!skipLostSelectionState)
        {
            _singleNodeCtrlClicked = null;
        }
        _lastSelectionCount = tree.Selection.Count;
    }

    public void UIA_ResetDialog()
    {
        // Leave this, needed for the replayer resetting.
        TabRuleSource.SelectedTabPageIndex = 0;
    }
}
