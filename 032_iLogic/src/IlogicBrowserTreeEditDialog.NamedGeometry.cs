/*
 * Handles the named geometry tab. Menu and key actions show or hide the labels of named faces,
 * edges and vertices, sort, rename, delete and migrate names, and a click selects the named entity
 * in the model. Each action builds an EntityNameListAttributeSet on m_doc, looks entities up by
 * the node's text and changes them. It then either updates node icons in place (visibility) or
 * rebuilds the tree with GeometryTreeBuild. Multi-node changes run in one conditional transaction
 * that is aborted and rethrown on failure. When m_doc is not the active document, selection goes
 * through proxies of the active assembly occurrence.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.Runtime;
    using Autodesk.InventorAddins.Common;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.EntityNameStorage;
    using iLogic.MainDialogs;
    using iLogic.My.Resources;
    using Inventor;
    using Document = Inventor.Document;

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region Geometry methods

        /// <summary>
        /// The item is checked when labels are visible, so the new state is its negation. Icons are
        /// recomputed for every name because visibility selects the icon.
        /// </summary>
        private void ShowHideAllNamedEntities_Click(object sender, EventArgs e)
        {
            EntityNameStorage.EntityNameListAttributeSet namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, m_app);
            namesSet.SetTransactionName(Titles.iLogic + " " + StringsA1.LabelsVisibility);
            namesSet.ShowHideAll(!((ToolStripMenuItem)sender).Checked);
            foreach (TreeListNode node in TreeViewGeom.Nodes[0].Nodes)
            {
                RuleTreeNodeType nodeKind = GetEntityNodeType(namesSet, node.GetDisplayText(0));
                node.SelectImageIndex = node.ImageIndex = m_iconIndices[nodeKind];
            }
        }

        private void SortAllNamedEntities_Click(object sender, EventArgs e)
        {
            // A document that cannot be modified gets an error dialog instead of a sort.
            if (!m_doc.IsModifiable)
            {
                string message = string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.CannotEditLibraryDocument, Titles.iLogic + " " + StringsA1.Sort,
                    m_doc.DisplayName);

                ShowExceptionDialogLauncher.ShowException(new Exception(), Titles.iLogic + " " + StringsA1.Sort, message);
                return;
            }

            EntityNameStorage.EntityNameListAttributeSet namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, null);
            namesSet.SetTransactionName(Titles.iLogic + " " + StringsA1.Sort);
            namesSet.SetOrdered(!((ToolStripMenuItem)sender).Checked, null);
            // Rebuilds the tree so the nodes appear in the new order.
            GeometryTreeBuild(rebuildAll: true);
        }

        private void LabelVisibility_Click(object sender, EventArgs e)
        {
            SetLabelVisibility(bTriState: false);
        }

        private void LabelVisibilityTriState_Click(object sender, EventArgs e)
        {
            SetLabelVisibility(bTriState: true);
        }

        /// <summary>
        /// Flips the label of each selected entity and refreshes each node's icon. The undo name
        /// starts with the node name for one node or the count for several; for example, 3 selected
        /// nodes give "3 " followed by the LabelVisible caption.
        /// </summary>
        private void SetLabelVisibility(bool bTriState)
        {
            EntityNameStorage.EntityNameListAttributeSet namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, m_app);
            string suffix;
            if (TreeViewGeom.Selection.Count > 1)
            {
                int i = TreeViewGeom.Selection.Count;
                suffix = i.ToString();
            }
            else
            {
                suffix = TreeViewGeom.SelectedNode.GetDisplayText(0);
            }

            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc,
                suffix + " " + StringsA1.LabelVisible, (TreeViewGeom.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                using (new CommonTreeListLostFocusDisabler(TreeViewGeom))
                {
                    // Traverse a copy of selection, because we change node icons while traversing the selection.
                    foreach (TreeListNode node in new List<TreeListNode>(TreeViewGeom.Selection))
                    {
                        if (node is not null)
                        {
                            object geomItem = namesSet.GetEntity(node.GetDisplayText(0));
                            if (geomItem is not null)
                            {
                                // With mixed visibility, only the visible labels are flipped.
                                if (bTriState && !namesSet.IsLabelVisible(geomItem, null))
                                    continue;
                                namesSet.FlipVisibility(geomItem);
                            }
                            // A node whose entity is missing still gets its icon refreshed.
                            RuleTreeNodeType nodeKind = GetEntityNodeType(namesSet, node.GetDisplayText(0));
                            node.ImageIndex = node.SelectImageIndex = m_iconIndices[nodeKind];
                        }
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            // The selection and focus are cleared once the change is committed.
            TreeViewGeom.ClearSelection();
            TreeViewGeom.FocusedNode = null;
        }

        private void MigrateETONames_Click(object sender, EventArgs e)
        {
            EntityNameStorage.EntityNameListAttributeSet namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, m_app);
            namesSet.SetTransactionName(StringsA1.MigrateETONames);
            namesSet.MigrateETONames(true);
            GeometryTreeBuild(rebuildAll: true);
        }

        /// <summary>
        /// Selects the entity in the model and runs the EditName command on it. Nothing happens for
        /// model state members, for a missing entity, or when the sketch environment has removed
        /// the label graphics.
        /// </summary>
        private void RenameNamedEntity_Click(object sender, EventArgs e)
        {
            var node = TreeViewGeom.SelectedNode;
            if (node is null)
                return;

            if (ModelStateUtils.IsModelStateMember(m_doc))
                return;

            var namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, null);
            object geomProxy = namesSet.GetEntity(node.GetDisplayText(0));
            if (geomProxy is null)
                return;

            var graphics = new NamedEntityGraphics(m_doc as PartDocument);
            if (namesSet.LabelsGraphicsInitialized && graphics.RemovedBySketchEnv)
                return;

            if (m_doc != m_app.ActiveDocument)
            {
                // The part is edited in place: select the entity through the active occurrence.
                var assemblyDoc = (AssemblyDocument)m_app.ActiveDocument;
                // CreateGeometryProxy maps the part entity into the assembly context so it can be
                // selected in the active document.
                assemblyDoc.ComponentDefinition.ActiveOccurrence.CreateGeometryProxy(geomProxy, out object occurrenceProxy);
                ((Document)m_app.ActiveDocument).SelectSet.Select(occurrenceProxy);
            }
            else
            {
                m_doc.SelectSet.Select(geomProxy);
            }

            CommandFactory.CreateCommand("EditName").Execute();
        }

        /// <summary>
        /// A name is deleted by setting the entity's name to an empty string. A name whose entity
        /// cannot be found is removed with DeleteLeakedName.
        /// </summary>
        private void DeleteNamedEntity_Click(object sender, EventArgs e)
        {
            if (TreeViewGeom.SelectedNode is null)
                return;

            // The error text names the selected node even when several are selected.
            if (!m_doc.IsModifiable)
            {
                string message = string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.CannotEditLibraryDocument, StringsA1.Delete + " " + TreeViewGeom.SelectedNode.GetDisplayText(0),
                    m_doc.DisplayName);

                ShowExceptionDialogLauncher.ShowException(new Exception(), StringsA1.Delete + " " + TreeViewGeom.SelectedNode.GetDisplayText(0), message);
                return;
            }

            string suffix;
            if (TreeViewGeom.Selection.Count > 1)
            {
                suffix = TreeViewGeom.Selection.Count.ToString();
            }
            else
            {
                suffix = TreeViewGeom.SelectedNode.GetDisplayText(0);
            }

            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc,
                StringsA1.Delete + " " + suffix, (TreeViewGeom.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                using (new CommonTreeListLostFocusDisabler(TreeViewGeom))
                {
                    // Traverse a copy of selection, because deleting names changes the selection.
                    foreach (TreeListNode node in new List<TreeListNode>(TreeViewGeom.Selection))
                    {
                        var namesSetForIteration = new EntityNameStorage.EntityNameListAttributeSet(m_doc, m_app);
                        object geomItem = namesSetForIteration.GetEntity(node.GetDisplayText(0));
                        if (geomItem is not null)
                        {
                            namesSetForIteration.Update(string.Empty, geomItem);
                        }
                        else
                        {
                            namesSetForIteration.DeleteLeakedName(node.GetDisplayText(0));
                        }
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            // Rebuilds the tree because names were removed.
            GeometryTreeBuild(rebuildAll: true);
        }

        /// <summary>
        /// For model state members only F5 gets past the first check. Any key stops when the sketch
        /// environment has removed the label graphics. Delete and F2 reuse the menu handlers with
        /// null arguments.
        /// </summary>
        private void TreeViewGeom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F5 && ModelStateUtils.IsModelStateMember(m_doc))
                return;

            var namesSet = new EntityNameStorage.EntityNameListAttributeSet(m_doc, null);
            var graphics = new NamedEntityGraphics(m_doc as PartDocument);
            if (namesSet.LabelsGraphicsInitialized && graphics.RemovedBySketchEnv)
                return;

            if (e.KeyCode == Keys.Delete)
            {
                DeleteNamedEntity_Click(sender: null, e: null);
            }
            else if (e.KeyCode == Keys.F5)
            {
                GeometryTreeBuild(rebuildAll: true);
            }
            else if (e.KeyCode == Keys.F2)
            {
                RenameNamedEntity_Click(sender: null, e: null);
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                // Selects every child of the root node.
                foreach (TreeListNode node in TreeViewGeom.Nodes[0].Nodes)
                {
                    if (node.Level != 0)
                    {
                        TreeViewGeom.Selection.SelectNode(node);
                    }
                }
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        // Selects the clicked named entity in the model.
        private void TreeView_NodeMouseClick(object sender, MouseEventArgs e)
        {
            // Only left and right clicks on a cell, button or image count. The handler also checks
            // that the sender is the geometry tree.
            if (e.Button != MouseButtons.Right && e.Button != MouseButtons.Left)
            {
                return;
            }

            var tree = (CommonTreeList)sender;
            TreeListHitInfo hit = tree.CalcHitInfo(e.Location);
            if (hit.HitInfoType != HitInfoType.Cell
                && hit.HitInfoType != HitInfoType.Button
                && hit.HitInfoType != HitInfoType.SelectImage
                && hit.HitInfoType != HitInfoType.StateImage)
            {
                return;
            }

            if (tree != TreeViewGeom)
            {
                return;
            }

            using (new CommonTreeListLostFocusDisabler(TreeViewGeom))
            {
                // The model selection is cleared first, in the active document when the part is
                // edited in place.
                if (m_doc != m_app.ActiveDocument)
                {
                    ((Document)m_app.ActiveDocument).SelectSet.Clear();
                }
                else
                {
                    m_doc.SelectSet.Clear();
                }

                bool isEditedInPlace = m_doc != m_app.ActiveDocument;
                TreeListNode node = tree.SelectedNode;
                // Clicking the root only clears the model selection.
                if (node is null || node.GetDisplayText(0) == StringsA1.NamedGeometry)
                {
                    return;
                }

                object entity = new EntityNameStorage.EntityNameListAttributeSet(m_doc, isEditedInPlace).GetEntity(node.GetDisplayText(0));
                if (entity is null)
                {
                    return;
                }

                GraphicsDataSets dataSets = null;
                // The label's graphics node is looked up as well, so the label is selected with
                // the entity. In-place editing selects only the entity proxy.
                GraphicsNode labelNode = new NamedEntityGraphics((PartDocument)m_doc).FindGraphicsNode(node.GetDisplayText(0), ref dataSets);
                if (isEditedInPlace)
                {
                    var assemblyDoc = (AssemblyDocument)m_app.ActiveDocument;
                    assemblyDoc.ComponentDefinition.ActiveOccurrence.CreateGeometryProxy(entity, out object occurrenceProxy);
                    assemblyDoc.SelectSet.Select(occurrenceProxy);
                    return;
                }

                m_doc.SelectSet.Select(entity);
                if (labelNode is not null)
                {
                    m_doc.SelectSet.Select(labelNode);
                }
            }
        }

        #endregion
    }
}
