/*
 * A modal dialog that lists the system code snippets in a check-box tree so the user can choose
 * favorites, and saves the choice on OK. The constructor binds a CodeSnippetsTreeWithFavorites to
 * the tree, its tooltip controller and the default system snippet file. OnLoad fills the tree and
 * switches it to favorites editing, and OnOkButton saves through the same object. Checking a node
 * also checks its children. A click never leaves a node in the indeterminate state; instead it
 * toggles between checked and unchecked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace iLogic.MinorDialogs
{
    [PersistWindowState]
    internal class EditFavoriteSnippetsDialog : CommonModalDialog
    {
        #region fields

        /// <summary>
        /// The dialog's only link to the snippet data: it loads in OnLoad and saves in OnOkButton.
        /// </summary>
        private CodeSnippetsTreeWithFavorites m_systemSnippets;
        private IContainer components;
        private ToolTipController toolTipController1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private DevExpress.XtraTreeList.TreeList m_snippetsTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn snippetsTreeColumn1;

        #endregion

        #region constructor, help

        public EditFavoriteSnippetsDialog()
        {
            InitializeComponent();

            m_systemSnippets = new CodeSnippetsTreeWithFavorites(
                new SnippetsFileStore(CodeSnippetUtils.DefaultSystemSnippetFilename),
                m_snippetsTree,
                toolTipController1,
                false
                );

            HelpInitialize();
            
            #region initialize tree

            // The node menu and column headers are turned off, leaving only the check boxes and
            // node text.
            m_snippetsTree.OptionsMenu.EnableNodeMenu = false;
            m_snippetsTree.OptionsView.ShowColumns = false;
            m_snippetsTree.OptionsView.ShowCheckBoxes = true;
            // The indeterminate state is allowed so that a parent can show that only some of its
            // children are checked.
            m_snippetsTree.OptionsBehavior.AllowIndeterminateCheckState = true;
            m_snippetsTree.OptionsBehavior.AllowRecursiveNodeChecking = true;
            // Hooked up after the options are set, so every user check passes through the handler
            // below.
            m_snippetsTree.BeforeCheckNode += SnippetsTreeOnBeforeCheckNode;
            #endregion

        }
        private void HelpInitialize()
        {
            this.helpProvider1.HelpNamespace = Autodesk.iLogic.Common.iLogicDirectories.HelpPath;
            this.helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            this.helpProvider1.SetHelpKeyword(this, @"Code_Snippets.htm");
            TheHelpButton.SupportLightThemeOnly();
            TheHelpButton.HelpTopic = "Code_Snippets.htm";
        }
        #endregion

        #region overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Loading happens after base.OnLoad, so the tree is filled before favorites editing is
            // switched on.
            m_systemSnippets.InitialLoad(false);
            m_systemSnippets.ShowEditFavorites();
        }

        protected override void OnOkButton()
        {
            // Favorites are written only on OK, so cancelling discards any check changes.
            m_systemSnippets.SaveFavorites();
        }

        private void SnippetsTreeOnBeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            if (e.State == CheckState.Indeterminate)
            {
                // For example, a click on a checked node that would make it indeterminate makes it
                // unchecked, and the same click on an unchecked node makes it checked.
                e.State = e.PrevState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFavoriteSnippetsDialog));
            this.toolTipController1 = new ToolTipController(components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.m_snippetsTree = new DevExpress.XtraTreeList.TreeList();
            snippetsTreeColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_snippetsTree)).BeginInit();
            this.SuspendLayout();
            // 
            // m_snippetsTree
            // 
            this.m_snippetsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.snippetsTreeColumn1});
            resources.ApplyResources(this.m_snippetsTree, "m_snippetsTree");
            this.m_snippetsTree.FixedLineWidth = 1;
            this.m_snippetsTree.MinWidth = 16;
            this.m_snippetsTree.Name = "m_snippetsTree";
            this.m_snippetsTree.TreeLevelWidth = 12;
            // 
            // snippetsTreeColumn1
            // 
            resources.ApplyResources(this.snippetsTreeColumn1, "snippetsTreeColumn1");
            this.snippetsTreeColumn1.FieldName = "treeListColumn1";
            this.snippetsTreeColumn1.Name = "snippetsTreeColumn1";
            // 
            // EditFavoriteSnippetsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_snippetsTree);
            this.Name = "EditFavoriteSnippetsDialog";
            this.ShowHelpButton = true;
            this.SupportOldTheme = true;
            this.Controls.SetChildIndex(this.m_snippetsTree, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_snippetsTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }

}
