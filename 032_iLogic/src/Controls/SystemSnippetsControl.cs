/*
 * Shows the shared system snippets in a tree, with a favorites filter, an edit-favorites button
 * and a copy-to-user context menu. The constructor picks toolbar images for the dark or light
 * theme. TreeInit builds the tree from the system snippet file and restores the saved category,
 * favorites filter and expanded categories, and SaveSettings writes the filter and expansion back.
 * Copying adds one snippet, or every snippet under a category, to the user's custom snippets
 * through the rule editor.
 */
#region

using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using iLogic.MinorDialogs;
using iLogic.Properties;
using iLogic.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;

#endregion

namespace iLogic.Controls
{
    /// <summary>
    ///     A Snippets control tailored for displaying System snippets,
    ///     which are shared among all users of the machine.
    /// </summary>
    internal partial class SystemSnippetsControl : SnippetsControl
    {
        #region Fields

        /// <summary>
        /// Stays null until TreeInit runs. The favorites handler returns early while it is null.
        /// </summary>
        private CodeSnippetsTreeWithFavorites m_systemSnippets;

        #endregion Fields

        #region Constructors

        internal SystemSnippetsControl()
        {
            InitializeComponent();

            m_filterFavoritesCheckItem.Glyph = ThemeState.IsDarkTheme
                ? RuleEditorDarkImages.filterFavorites_16
                : RuleEditorLightImages.filterFavorites_16;
            m_editFavoritesButton.Glyph = ThemeState.IsDarkTheme
                ? RuleEditorDarkImages.editFavorites_16
                : RuleEditorLightImages.editFavorites_16;
            m_searchCheckItem.ImageOptions.SvgImage = ThemeState.IsDarkTheme
                    ? RuleEditorDarkImages.search_SVG
                    : RuleEditorLightImages.search_SVG;
            SearchCheckItem = m_searchCheckItem;

            SnippetsSystemContextMenu.UpdateTheme();
        }

        #endregion Constructors

        #region Implementation of abstract methods

        internal override void Initialize(EditRuleDialog dlg, BarAndDockingController bdc)
        {
            base.Initialize(dlg, bdc);
            barManager1.Controller = bdc;
        }

        internal override void TreeInit()
        {
            base.TreeInit();

            // The wrapper is built over the designer's snippetsTree and tooltip controller. The
            // current category is set before InitialLoad, and expanded categories are restored
            // only after the load.
            m_systemSnippets = new CodeSnippetsTreeWithFavorites(new SnippetsFileStore(CodeSnippetUtils.DefaultSystemSnippetFilename),
                                                                  snippetsTree, toolTipController1, true);

            m_systemSnippets.SnippetExpandCategory(Settings.Default.EditRuleCurrentCategory);
            m_systemSnippets.InitialLoad(false);
            // Runs after the load so the filter applies to the loaded tree. The handler is called
            // directly with null event args, which it does not read.
            SnippetsFavoritesTriggerRefresh(Settings.Default.SnippetsFavoriteTreeDisplayed);
            List<string> expandedCategories = Settings.Default.SnippetsExpanededCategories;
            // If no list was saved, the tree keeps the expansion it got from loading.
            if (expandedCategories != null)
            {
                m_systemSnippets.ExpandedCategories = expandedCategories;
                m_systemSnippets.RestoreExpandedCategories();
            }
        }

        internal override void SaveSettings()
        {
            base.SaveSettings();

            // The wrapper records its expanded categories first, so the list saved below reflects
            // the current tree.
            m_systemSnippets.SaveExpandedCategories();
            Settings.Default.SnippetsFavoriteTreeDisplayed = m_filterFavoritesCheckItem.Checked;
            Settings.Default.SnippetsExpanededCategories = m_systemSnippets.ExpandedCategories;
        }

        #endregion Implementation of abstract methods

        #region Snippet tree right-click menu

        /// <summary>
        ///     This method triggers the change event, just so that the filtering is done
        ///     per the user's desired state.
        /// </summary>
        /// <param name="showFavorites">True if the state should be set checked; false otherwise</param>
        private void SnippetsFavoritesTriggerRefresh(bool showFavorites)
        {
            // After setting Checked, the handler is called directly, so the filter is applied
            // whether or not the property change raises the event.
            m_filterFavoritesCheckItem.Checked = showFavorites;
            m_filterFavoritesCheckItem_CheckedChanged(this, null);
        }
        private void m_filterFavoritesCheckItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (m_systemSnippets == null) return;

            if (m_filterFavoritesCheckItem.Checked)
            {
                m_systemSnippets.ShowOnlyFavorites();
            }
            else
            {
                m_systemSnippets.ShowAll();
            }
        }

        private void m_editFavoritesButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (EditFavoriteSnippetsDialog dlg = new EditFavoriteSnippetsDialog())
            {
                // Only on OK is the tree reloaded, which shows all snippets, and then the
                // favorites filter is applied again if checked. Cancel leaves the tree unchanged.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    //Reload the snippets to show any that aren't favorites anymore and show
                    //all whose favorites state was changed. Then filter if needed.
                    m_systemSnippets.Load();
                    //Now filter if needed
                    if (m_filterFavoritesCheckItem.Checked)
                    {
                        m_systemSnippets.ShowOnlyFavorites();
                    }
                }
            }
        }

        private void CopyToUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeListNode node = snippetsTree.FocusedNode;
            if (node == null) return;

            // Level-0 nodes are top categories, and a deeper node whose tag is not a CodeSnippet
            // counts as a subcategory. For a category holding two snippets and a subcategory with
            // one, three snippets are added.
            if (node.Level == 0 || !(node.Tag is CodeSnippet))
            {
                //This is a category or subcategory; copy all snippets in this subtree
                AddSnippetsInSubtree(node);
            }
            else
            {
                //This is a snippet
                m_ruleEditor.AddCustomSnippet((CodeSnippet)node.Tag);
            }
        }

        private void AddSnippetsInSubtree(TreeListNode parent)
        {
            // Recurses into every child that is not a snippet, so snippets at any depth are added
            // in tree order. An empty category adds nothing.
            foreach (TreeListNode subnode in parent.Nodes)
            {
                if (subnode.Tag is CodeSnippet)
                {
                    m_ruleEditor.AddCustomSnippet((CodeSnippet)subnode.Tag);
                }
                else
                {
                    AddSnippetsInSubtree(subnode);
                }
            }
        }

        #endregion Snippet tree right-click menu
    }
}
