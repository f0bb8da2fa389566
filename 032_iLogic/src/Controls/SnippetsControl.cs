/*
 * Shows code snippets in a tree and inserts a snippet's code into the rule editor when its entry
 * is double-clicked. Initialize must run first, because it stores the EditRuleDialog that receives
 * the text. A bar check item assigned through SearchCheckItem opens and closes the tree's find
 * panel. The tree's Layout event keeps that item's check state in step with the panel when the
 * panel is opened or closed some other way.
 */
using System;

using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI.Resources;

using iLogic.Utility;

namespace iLogic.Controls;

partial class SnippetsControl : XtraUserControl
{
    /// <summary>
    /// Set only by Initialize. A double-click before Initialize has run would dereference null.
    /// </summary>
    protected internal EditRuleDialog m_ruleEditor;
    BarCheckItem m_searchCheckItem;

    protected BarCheckItem SearchCheckItem
    {
        get => m_searchCheckItem;
        // Detaches from the old item before attaching to the new one, so only the current item
        // drives the find panel and none is subscribed twice.
        set
        {
            if (m_searchCheckItem != null)
                m_searchCheckItem.CheckedChanged -= SearchCheckItem_CheckedChanged;

            m_searchCheckItem = value;

            if (m_searchCheckItem != null)
                m_searchCheckItem.CheckedChanged += SearchCheckItem_CheckedChanged;
        }
    }

    public SnippetsControl()
    {
        InitializeComponent();

        this.snippetsTree.OptionsBehavior.Editable = false;
        this.snippetsTree.OptionsView.ShowIndicator = false;
        this.snippetsTree.OptionsView.ShowColumns = false;
        this.snippetsTree.OptionsView.ShowHorzLines = false;
        this.snippetsTree.OptionsView.ShowVertLines = false;
        this.snippetsTree.EnableFindPanel();

        this.snippetsTree.DoubleClick += SnippetsTree_DoubleClick;
        this.snippetsTree.MouseDown += TreeListUtils.TreeListMouseDown;

        // Layout fires when the find panel is shown or hidden by any means, so the check item is
        // resynchronised there.
        this.snippetsTree.Layout += (s, e) =>
        {
            UpdateSearchCheckState();
        };
    }

    internal virtual void Initialize(EditRuleDialog dlg, BarAndDockingController bdc)
    {
        m_ruleEditor = dlg;
        TreeInit();
    }

    internal virtual void TreeInit()
    {
        // Row height follows the font, so the common window font assigned next also resizes the
        // rows; without that font the designer font is kept.
        snippetsTree.ItemHeightIsSetFromFont = true;

        if (CommonFormProperties.CommonWindowFont != null)
            snippetsTree.Font = CommonFormProperties.CommonWindowFont;
    }

    internal virtual void SaveSettings()
    {
    }

    private void SnippetsTree_DoubleClick(object sender, EventArgs e)
    {
        TreeListNode selectedNode = ((TreeList)sender).FocusedNode;

        // Only level-1 nodes, the children of top-level nodes, are inserted, and each must carry a
        // CodeSnippet in its Tag. Double-clicking a top-level node does nothing.
        if (selectedNode != null && selectedNode.Level == 1)
        {
            m_ruleEditor.SetSelectedText(((CodeSnippet)selectedNode.Tag).Code);
            toolTipController1.HideHint();
        }
    }

    private void SearchCheckItem_CheckedChanged(object sender, ItemClickEventArgs e)
    {
        if (m_searchCheckItem.Checked)
        {
            this.snippetsTree.ShowFindPanel();
        }
        else
        {
            snippetsTree.CloseFindPanel();
        }
    }

    private void UpdateSearchCheckState()
    {
        if (m_searchCheckItem == null)
            return;

        if (m_searchCheckItem.Checked != snippetsTree.IsFindPanelVisible)
        {
            // The handler is detached while Checked is set, so this programmatic change does not
            // call ShowFindPanel or CloseFindPanel again.
            m_searchCheckItem.CheckedChanged -= SearchCheckItem_CheckedChanged;
            m_searchCheckItem.Checked = snippetsTree.IsFindPanelVisible;
            m_searchCheckItem.CheckedChanged += SearchCheckItem_CheckedChanged;
        }
    }
}
