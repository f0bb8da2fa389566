/*
 * A panel for the user's own code snippets. It loads a snippets file, chosen from settings or a
 * default path, into a CodeSnippetsTree bound to the tree list. The user can rename, insert,
 * delete, drag and edit categories and snippets, capture new snippets from the rule editor, and
 * save, open or merge snippet files. Every edit sets m_userSnippets.Changed, and SaveChanges only
 * writes when that flag is set. Saving goes through CustomSnippetsSave, which turns into Save As
 * for the default files or a read-only file. TreeInit creates m_userSnippets, so it must run
 * before any method that uses the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.CommonUI.UI;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace iLogic.Controls
{
	internal class CustomSnippetsControl : SnippetsControl
	{
		//====================================================================================================
		// Construction

		public CustomSnippetsControl()
		{
			InitializeComponent();

			// The glyphs are chosen from the theme once, at construction; nothing in this class
			// changes them again later.
			m_customSnippetsSaveButton.Glyph             = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.save_16                   : Resources.RuleEditorLightImages.save_16;
			m_customSnippetsSaveAsButton.Glyph           = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.saveAs_16                 : Resources.RuleEditorLightImages.saveAs_16;
			m_customSnippetsOpenButton.Glyph             = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.openFolder_16             : Resources.RuleEditorLightImages.openFolder_16;
			m_customSnippetsOpenMergeButton.Glyph        = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.openAdditionalFolder_16   : Resources.RuleEditorLightImages.openAdditionalFolder_16;
			m_customSnippetsPropertiesButton.Glyph       = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.properties_16             : Resources.RuleEditorLightImages.properties_16;
			m_searchCheckItem.ImageOptions.SvgImage      = ThemeState.IsDarkTheme ? Resources.RuleEditorDarkImages.search_SVG                : Resources.RuleEditorLightImages.search_SVG;
			// Hands the designer-created search toggle to the base class through its
			// SearchCheckItem property.
			this.SearchCheckItem = m_searchCheckItem;

            // SnippetsEditContextMenu is created in InitializeComponent, so this call must come
            // after it.
            this.SnippetsEditContextMenu.UpdateTheme();
		}

		//====================================================================================================
		// Variables

		private CodeSnippetsTree m_userSnippets;
		/// <summary>
		/// Path of the file behind the user tree. TreeInit sets it from settings or the default,
		/// and Open and Save As replace it. Merging does not change it.
		/// </summary>
		private string m_userSnippetsFilename;
		/// <summary>
		/// Only a user-chosen path (Open or Save As) sets this. It is never reset to false, and it
		/// decides whether SaveSettings stores the path.
		/// </summary>
		private bool m_userChangedFilename = false;
		/// <summary>
		/// Category last used in the capture dialog, kept for the life of the control so later
		/// captures start with the same category.
		/// </summary>
		private string m_currentCaptureCategory;


		//====================================================================================================
		// Overloaded

		internal override void Initialize(EditRuleDialog dlg, BarAndDockingController bdc)
		{
			base.Initialize(dlg, bdc);
			// The toolbar's bar manager shares the controller passed in by the dialog.
			this.barManager1.Controller = bdc;
		}

		internal override void TreeInit()
		{
			base.TreeInit();
			
			string fileName;

			// A non-empty saved filename overrides the default user snippets path.
			fileName = CodeSnippetUtils.DefaultUserSnippetFilename;
			if (!string.IsNullOrEmpty(Properties.Settings.Default.EditRuleSnippetsCustomFilename))
			{
				fileName = Properties.Settings.Default.EditRuleSnippetsCustomFilename;
			}
			// Passing false means a startup path is never written back by SaveSettings unless the
			// user later picks another file.
			this.SnippetsSetUserFilename(fileName, false);
			
			m_userSnippets = new CodeSnippetsTree(new SnippetsFileStore(fileName), this.snippetsTree, this.toolTipController1, true);
			m_userSnippets.SnippetExpandCategory(Properties.Settings.Default.EditRuleCurrentCategory);
			m_userSnippets.InitialLoad(true);

			// important, enable drag and drop
			this.snippetsTree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
			this.snippetsTree.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Advanced;

			// restore TreeView events
			this.snippetsTree.BeforeDragNode += SnippetsTreeOnBeforeDragNode;
			this.snippetsTree.BeforeDropNode += SnippetsTreeOnBeforeDropNode;
			this.snippetsTree.AfterDropNode += SnippetsTreeOnAfterDropNode;
			this.snippetsTree.CalcNodeDragImageIndex += SnippetsTreeOnCalcNodeDragImageIndex;
			this.snippetsTree.CellValueChanged += snippetsTree_AfterLabelEdit;
			this.snippetsTree.FocusedNodeChanged += SnippetsTreeOnFocusedNodeChanged;
			this.snippetsTree.KeyDown += snippetsTree_KeyDown;
		}
		
		/// <summary>
		/// Editing is switched on only just before ShowEditor. Focus changes and each committed
		/// edit switch it off again, so the tree is read-only outside an explicit rename or insert.
		/// </summary>
		private void EnableCellEditing()
		{
			snippetsTree.OptionsBehavior.Editable = true;
		}
		
		private void DisableCellEditing()
		{
			snippetsTree.OptionsBehavior.Editable = false;
		}

		/// <summary>
		/// Opens the in-place editor on the focused cell, hiding any visible tooltip first.
		/// </summary>
		private void BeginEdit()
		{
			toolTipController1.HideHint();
			EnableCellEditing();
			snippetsTree.ShowEditor();
		}

		/// <summary>
		/// Adds an externally supplied snippet; AddSnippetIfNew decides what to do with one already
		/// in the tree.
		/// </summary>
		internal void AddCustomSnippet(CodeSnippet snippet)
		{
			m_userSnippets.AddSnippetIfNew(snippet, false);
		}
		

		//====================================================================================================
		// Properties

		internal override void SaveSettings()
		{
			// The custom filename is stored only when the user chose it, so a settings path or the
			// default is not persisted again.
			base.SaveSettings();
			if (m_userChangedFilename)
			{
				Properties.Settings.Default.EditRuleSnippetsCustomFilename = m_userSnippetsFilename;
			}
		}

		/// <summary>
		/// Writes nothing unless the tree is marked changed. Going through CustomSnippetsSave
		/// applies the default and read-only checks, so this call may open a Save As dialog.
		/// </summary>
		internal void SaveChanges()
		{
			if (m_userSnippets.Changed)
			{
				this.CustomSnippetsSave();
			}
		}
		
		
		/// <summary>
		/// The user-changed flag is sticky: a call with false updates the path but never clears an
		/// earlier true.
		/// </summary>
		private void SnippetsSetUserFilename(string fileName, bool userChanged)
		{
			if (userChanged)
			{
				m_userChangedFilename = userChanged;
			}
			m_userSnippetsFilename = fileName;
		}


		//====================================================================================================
		// Custom snippets methods

		internal void CaptureSnippet()
		{
			// The dialog gets the tree so LoadCategories can list its existing categories.
			using (SnippetCapture dlg = new SnippetCapture(m_userSnippets))
			{
				dlg.LoadCategories();

				// On the first capture, the tree's active category is used as the starting
				// selection.
				if (string.IsNullOrEmpty(m_currentCaptureCategory))
				{
					m_currentCaptureCategory = m_userSnippets.FindActiveCategory();
				}
				dlg.SnippetFont = m_ruleEditor.RuleTextBox.Font;
				// Prefills the dialog with whatever is selected in the rule editor's text box.
				dlg.SelectedText = m_ruleEditor.RuleTextBox.SelectedText;

				dlg.SelectCategory(m_currentCaptureCategory);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// If the category is empty, nothing is added even though the user pressed OK.
					if (!string.IsNullOrEmpty(dlg.category.Text))
					{
						m_currentCaptureCategory = dlg.category.Text;

						// A tooltip made only of whitespace counts as empty. For example, "  "
						// trims to length 0, so the code text itself becomes the tooltip.
						if (dlg.tooltip_txt.Text.Trim().Length > 0)
						{
							this.AddCapturedSnippet(dlg.category.Text, dlg.title.Text, dlg.CodeText, dlg.tooltip_txt.Text);
						}
						else
						{
							this.AddCapturedSnippet(dlg.category.Text, dlg.title.Text, dlg.CodeText, dlg.CodeText);
						}
					}
				}
			}
		}

		private void AddCapturedSnippet(string capture_category, string capture_title, string capture_code, string capture_tooltip)
		{
			CodeSnippet snippet = new CodeSnippet(capture_category, capture_title, capture_code, capture_tooltip, 0);

			// The captured snippet is added under its category; the true flag's effect is decided
			// by AddSnippet.
			m_userSnippets.AddSnippet(snippet, true);
		}
		

		private void EditCustomSnippetsProperties()
		{
			// The dialog only displays the current filename; its result is not used.
			using (SnippetsFilePropertiesDialog dlg = new SnippetsFilePropertiesDialog())
			{
				dlg.RichTextBoxUserFilename.Text = m_userSnippetsFilename;
				
				dlg.ShowDialog(this);
			}
		}

		private void CustomSnippetsSave()
		{
			// If the file does not exist yet, the checks are skipped and Save is called directly
			// with the current path.
			if (File.Exists(m_userSnippetsFilename))
			{
				bool needSaveAs = false;
				
				// The default system and user snippet paths, compared case-insensitively, are
				// never written in place; Save As is shown instead.
				if (string.Compare(m_userSnippetsFilename, CodeSnippetUtils.DefaultSystemSnippetFilename, StringComparison.OrdinalIgnoreCase) == 0
					|| string.Compare(m_userSnippetsFilename, CodeSnippetUtils.DefaultUserSnippetFilename, StringComparison.OrdinalIgnoreCase) == 0)
				{
					needSaveAs = true;
				}
				else if ((File.GetAttributes(m_userSnippetsFilename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// For a read-only file, Cancel abandons the save and OK leads to Save As.
					DialogResult res = OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, My.Resources.StringsA1.ReadOnlyFile, m_userSnippetsFilename), My.Resources.Titles.iLogicSnippets, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					if (res == DialogResult.Cancel)
					{
						return;
					} 
					needSaveAs = true;
				}
				if (needSaveAs)
				{
					CustomSnippetsSaveAs();
					return;
				}
			}
			// Reached for a path that does not exist, or for an existing writable file that is
			// neither default path.
			m_userSnippets.Save();
		}
		
		/// <summary>
		/// After a new name is chosen, this calls CustomSnippetsSave again, which repeats its
		/// checks. Picking a default or read-only file therefore prompts again, until a writable
		/// file is chosen or the user cancels.
		/// </summary>
		private void CustomSnippetsSaveAs()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				SnippetsFileDialogInitialize(dlg);
				dlg.RestoreDirectory = true;
				dlg.Title = My.Resources.Titles.SnippetFileSaveAs;
			
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// Names of three characters or fewer are ignored without a message.
					if (dlg.FileName.Length > 3)
					{
						SnippetsSetUserFilename(dlg.FileName, true);
						// StorageName is updated so the following Save writes to the new path.
						m_userSnippets.StorageName = dlg.FileName;
				
						CustomSnippetsSave();
					}
				}
			}
		}

		private void OpenSnippetsFile()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				SnippetsFileDialogInitialize(dlg);
				dlg.Title = My.Resources.Titles.SnippetOpenForReplace;
			
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					if (dlg.FileName.Length >= 4)
					{
						string openFileName = dlg.FileName;
						try
						{
							// The filename is recorded only after loading succeeds. A failure
							// shows an error and keeps the previous path.
							m_userSnippets.LoadNewSource(openFileName);
						}
						catch (Exception ex)
						{
							ShowSnippetsOpenErrorMessage(openFileName, ex);
							return;
						}
						SnippetsSetUserFilename(openFileName, true);
					}
				}
			}
		}
		
		private void OpenAndMergeSnippetsFile()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				SnippetsFileDialogInitialize(dlg);
				// Unlike Open, merging starts with no suggested file name.
				dlg.FileName = string.Empty;
				dlg.Title = My.Resources.Titles.SnippetOpenForMerge;
			
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					if (dlg.FileName.Length >= 4)
					{
						try
						{
							// A merge adds content to the current tree only; later saves still go
							// to m_userSnippetsFilename.
							m_userSnippets.MergeFile(dlg.FileName);
						}
						catch (Exception ex)
						{
							ShowSnippetsOpenErrorMessage(dlg.FileName, ex);
							return;
						}
					}
				}
			}
		}
		
		private void ShowSnippetsOpenErrorMessage(string fileName, Exception e)
		{
			// The message is the formatted file name, a newline, then the exception's own message.
			MessageUtil.ShowErrorMessage(string.Format(My.Resources.ExceptionMsgs.ErrorOpeningSnippetsFile, fileName) + Environment.NewLine + e.Message, My.Resources.Titles.iLogic);
		}

		private void SnippetsFileDialogInitialize(FileDialog dlg)
		{
			dlg.Filter = My.Resources.StringsA1.LoadParametersFileFilter;
			dlg.FilterIndex = 1;
			// Suggests the current file's name so the dialog starts on it.
			dlg.FileName = Path.GetFileName(m_userSnippetsFilename);

			// Default folder should not default to program folder                      
			string strTemp = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			// This is a case-sensitive substring test. Any current path containing the Program
			// Files folder makes the dialog start in My Documents; otherwise it starts in the
			// current file's folder.
			if (m_userSnippetsFilename.Contains(strTemp))
			{
				dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			}
			else
			{
				dlg.InitialDirectory = Path.GetDirectoryName(m_userSnippetsFilename);
			}
		}


		//====================================================================================================
		// Snippets tree event handlers

		//. Rename validation

		private string CreateUniqueCategoryName()
		{
		    // Tries suffixes 1 to 999 against the first column of top-level nodes only. If
		    // "<title>1" and "<title>2" exist, it returns "<title>3".
		    for (int i = 1; i < 1000; i++)
		    {
		        string tentativeName = string.Format("{0}{1}", My.Resources.Titles.SnippetsCategory, i);
		        if (!snippetsTree.Nodes.Any(node => node[0] as string == tentativeName))
		        {
		            return tentativeName;
		        }
		    }
            return Guid.NewGuid().ToString(); // with a thousand chances, probably not needed, but just in case.
		}


		//. Events

		private void SnippetsTreeOnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			TreeListNode focusNode = e.Node;

		    // Any focus change ends editing mode, so a half-opened rename does not carry over to
		    // another node.
		    DisableCellEditing();

		    // No node shows only Insert. A category shows Insert, Delete and Rename. A snippet
		    // shows Delete, Rename and Edit. Deeper levels leave the menu as it was.
		    if (focusNode == null)
			{
				InsertToolStripMenuItem.Visible = true;
				DeleteToolStripMenuItem.Visible = false;
				RenameToolStripMenuItem.Visible = false;
				EditToolStripMenuItem.Visible = false;
			}
            else if (focusNode.Level == 0)
            {
                InsertToolStripMenuItem.Visible = true;
                DeleteToolStripMenuItem.Visible = true;
                RenameToolStripMenuItem.Visible = true;
				EditToolStripMenuItem.Visible = false;
            }
            else if (focusNode.Level == 1)
            {
                InsertToolStripMenuItem.Visible = false;
                DeleteToolStripMenuItem.Visible = true;
                RenameToolStripMenuItem.Visible = true;
				EditToolStripMenuItem.Visible = true;
            }
		}

		void snippetsTree_KeyDown(object sender, KeyEventArgs e)
		{
			// The Delete key goes through the menu handler, so it shows the same confirmation and
			// category dialogs.
			if (e.KeyCode == Keys.Delete)
			{
				DeleteToolStripMenuItem_Click(sender, e);
			}
			else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.S)
			{
				// Ctrl+S saves only when Control is the sole modifier; Ctrl+Shift+S does nothing
				// here.
				CustomSnippetsSave();
			}
			else if (e.KeyCode == Keys.F2)
			{
				RenameToolStripMenuItem_Click(sender, EventArgs.Empty);
			}
		}

		void snippetsTree_AfterLabelEdit(Object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			// Handles CellValueChanged, which fires when an in-place rename of a category or
			// snippet is committed.
			string value = e.Value as string;
			TreeList senderTree = sender as TreeList;
			if (senderTree == null)
			{
				return;
			}

			DisableCellEditing();

			// An empty or whitespace name is treated as a cancel. An empty category with no
			// children, like one just created by Insert, is removed.
			if (string.IsNullOrWhiteSpace(value))
			{
				// The user cancelled out.
				senderTree.CancelCurrentEdit();
                if ( e.Node.Level == 0 && e.Node.Nodes.Count == 0 )
                {
                    senderTree.Nodes.Remove(e.Node);
                }
			}
			else
			{
				if (e.Node.Level == 1)
				{
					CodeSnippet snippetTag = (CodeSnippet)e.Node.Tag;
					// A temporary snippet carrying only the category and new name is used for the
					// duplicate check, and the edited node itself is excluded from it.
					CodeSnippet test = new CodeSnippet(snippetTag.Category, value, string.Empty, string.Empty, 0);
					if (m_userSnippets.SnippetNameIsInTree(test, e.Node))
					{
						ShowRenameError(My.Resources.StringsA1.SnippetNameAlreadyExists, value);
						senderTree.CancelCurrentEdit();
						// The editor reopens so the user can type another name without starting
						// the rename again.
						BeginEdit();
						return;
					}
					// The cell already shows the new text; this keeps the snippet object's name in
					// step with it.
					snippetTag.Name = value;
				}
				else if (e.Node.Level == 0)
				{
					if (m_userSnippets.CategoryNameIsInTree(value, e.Node))
					{
						ShowRenameError(My.Resources.StringsA1.SnippetCategoryNameAlreadyExists, value);
						senderTree.CancelCurrentEdit();
						BeginEdit();
						return;
					}
					// change the category the snippets belong to
					ChangeCategoryOfChildren(e.Node);
				}
				m_userSnippets.Changed = true;
			}
		}

		private void ShowRenameError(string message, string label)
		{
			OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, message, label) + Environment.NewLine + My.Resources.StringsA1.PleaseChooseADifferentName, My.Resources.Titles.iLogicSnippets);
		}

		private void ChangeCategoryOfChildren(TreeListNode node)
		{
			// Reads the already committed display text, which is the new category name.
			string newCategoryName = node.GetDisplayText(0);
			foreach (TreeListNode childNode in node.Nodes)
			{
				CodeSnippet childNodeSnippet = childNode.Tag as CodeSnippet;
				if (childNodeSnippet != null)
				{
					childNodeSnippet.Category = newCategoryName;
				}
			}
		}


		private void m_customSnippetsSaveButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			CustomSnippetsSave();
		}

		private void m_customSnippetsSaveAsButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			CustomSnippetsSaveAs();
		}

		private void m_customSnippetsOpenButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			OpenSnippetsFile();
		}

		private void m_customSnippetsOpenMergeButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			OpenAndMergeSnippetsFile();
		}

		private void m_customSnippetsPropertiesButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			EditCustomSnippetsProperties();
		}
		
		private void SnippetsTreeOnBeforeDragNode(object sender, BeforeDragNodeEventArgs e)
		{
			toolTipController1.HideHint();
		}

		private void SnippetsTreeOnCalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
		{
			int imageIdx = e.Node.Level;
		}
		
		private void SnippetsTreeOnBeforeDropNode(object sender, BeforeDropNodeEventArgs e)
		{
			TreeList tree = sender as TreeList;
			if (tree == null)
			{
				return;
			}
			// A category dropped on a category takes that category's index. Dropped on a snippet
			// it is blocked, with no move. With no destination, the default drop goes ahead.
			if (e.SourceNode.Level == 0)
			{
				// moving a category
                if (e.DestinationNode != null)
				{
					e.Cancel = true;
					if (e.DestinationNode.Level == 0)
					{
						tree.SetNodeIndex(e.SourceNode, tree.GetNodeIndex(e.DestinationNode));
						this.m_userSnippets.Changed = true;
					}
                }
				else
				{
					this.m_userSnippets.Changed = true;
				}
				return;
			}

			// moving a snippet
			TreeListNode dropHintNode = e.DestinationNode;
			// A snippet dropped on a snippet is placed by hand: it is reordered within the same
			// parent or moved into the target's parent at the target's index. Any other
			// destination is left to the default drop, followed by AfterDropNode.
			if (dropHintNode != null && dropHintNode.Level == 1)
			{
				e.Cancel = true;
				if (dropHintNode.ParentNode == e.SourceNode.ParentNode)
				{
					tree.SetNodeIndex(e.SourceNode, tree.GetNodeIndex(dropHintNode));
				}
				else
				{
					tree.MoveNode(e.SourceNode, dropHintNode.ParentNode, false, tree.GetNodeIndex(dropHintNode));
				}
				PostDrop(e.SourceNode);
			}
			// Marked changed for every snippet drag, even when nothing actually moved.
			m_userSnippets.Changed = true;
		}

		private void SnippetsTreeOnAfterDropNode(object sender, AfterDropNodeEventArgs e)
		{
			PostDrop(e.Node);
		}

		/// <summary>
		/// Realigns a dropped snippet's category with its new parent's display text. Category nodes
		/// (level 0) are left unchanged.
		/// </summary>
		private void PostDrop(TreeListNode droppedNode)
		{
			if (droppedNode.Level == 1)
			{
				CodeSnippet snippet = droppedNode.Tag as CodeSnippet;
				if (snippet != null)
				{
					snippet.EnsureCategory(droppedNode.ParentNode.GetDisplayText(0));
				}
			}
		}

		private void EditToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TreeListNode focusedNode = snippetsTree.FocusedNode;
			if (focusedNode == null)
			{
				return;
			}

			toolTipController1.HideHint();

			// Edit is shown only for snippet nodes, so the Tag is cast straight to CodeSnippet.
			CodeSnippet snippet = (CodeSnippet)focusedNode.Tag;
			using (SnippetCapture dlg = new SnippetCapture(m_userSnippets))
			{
				dlg.Snippet = snippet;
				// The category box is locked, so editing cannot move a snippet to another
				// category.
				dlg.category.Enabled = false;
				dlg.SnippetFont = m_ruleEditor.RuleTextBox.Font;

				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					// user cancelled
					return;
				}

				CodeSnippet editedSnippet = dlg.Snippet;
				// The node takes the dialog's snippet as its Tag, and column 0 is refreshed to the
				// edited name.
				focusedNode.Tag = editedSnippet;

				// display name in first column of tree view
				focusedNode[0] = editedSnippet.Name;
				m_userSnippets.Changed = true;
			}

		}

		private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TreeListNode focusedNode = snippetsTree.FocusedNode;
			if (focusedNode == null)
			{
				return;
			}
			toolTipController1.HideHint();

			// An empty category is deleted without any dialog. A non-empty one opens the dialog
			// with "move" preselected, and Cancel aborts.
			if (focusedNode.Level == 0)
			{
				using (CategoryDeleteDialog dlg = new CategoryDeleteDialog())
				{
					if (focusedNode.Nodes.Count == 0)
					{
						dlg.delete_btn.Checked = true;
					}
					else
					{
                        dlg.move_btn.Checked = true;
						if (dlg.ShowDialog(this) == DialogResult.Cancel)
						{
							return;
						}
					}

					if (dlg.delete_btn.Checked)
					{
						focusedNode.Remove();
					}
					else if (dlg.move_btn.Checked)
					{
						// Each child gets the default category and is re-added through
						// TreeAddSnippet before the old category node is removed.
						foreach (TreeListNode node in focusedNode.Nodes)
						{
							CodeSnippet snippet = (CodeSnippet)node.Tag;
							snippet.Category = My.Resources.Titles.DefaultSnippetCategory;
							CodeSnippetsTree.TreeAddSnippet(focusedNode.TreeList, snippet, false, m_userSnippets.CloseFolderImageIndex, m_userSnippets.SnippetImageIndex);
						}
					    focusedNode.Remove();
					}
				}
                m_userSnippets.Changed = true;
			}
			else if (focusedNode.Level == 1)
			{
                // A single snippet is deleted only after a Yes confirmation; No leaves the tree
                // and the Changed flag unchanged.
                if (OurMessageBox.Show(My.Resources.StringsA1.SnippetConfirmDelete, My.Resources.Titles.iLogicSnippets, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
				    focusedNode.Remove();
				    m_userSnippets.Changed = true;
				}
			}
		}

		private void InsertToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolTipController1.HideHint();

			TreeListNode focusNode = snippetsTree.FocusedNode;

		    string name = CreateUniqueCategoryName();
			// The category is appended at the root and then moved to the focused node's index plus
			// one. A focused category at index 2 puts the new one at 3.
			TreeListNode newCategoryNode = snippetsTree.AppendNode(new object[] {name}, null);
			newCategoryNode.StateImageIndex = m_userSnippets.CloseFolderImageIndex;

            if (focusNode != null)
            {
                snippetsTree.SetNodeIndex(newCategoryNode, snippetsTree.GetNodeIndex(focusNode) + 1);
            }
            snippetsTree.SetFocusedNode(newCategoryNode);

			// Starts editing the generated name right away. Clearing it removes the empty category
			// again in snippetsTree_AfterLabelEdit.
			BeginEdit();
		}

		private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TreeListNode focusNode = snippetsTree.FocusedNode;

			// With no focused node there is nothing to rename.
			if (focusNode == null)
			{
				return;
			}

			BeginEdit();
		}

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;

		//! <summary>
		//! Clean up any resources being used.
		//! </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's container, which owns the context menu and the bar manager.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//! <summary>
		//! Required method for Designer support - do not modify
		//! the contents of this method with the code editor.
		//! </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomSnippetsControl));
			this.SnippetsEditContextMenu = new Autodesk.iLogic.CommonUI.UI.CommonContextMenuStrip(this.components);
		    this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.RenameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InsertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.m_toolbar = new DevExpress.XtraBars.Bar();
            this.m_customSnippetsSaveButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_customSnippetsSaveAsButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_customSnippetsOpenButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_customSnippetsOpenMergeButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_customSnippetsPropertiesButton = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.m_searchCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.SnippetsEditContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // snippetsTree
            // 
            this.snippetsTree.AllowDrop = true;
            this.snippetsTree.ContextMenuStrip = this.SnippetsEditContextMenu;
            resources.ApplyResources(this.snippetsTree, "snippetsTree");
			// 
			// SnippetsEditContextMenu
			// 
			this.SnippetsEditContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EditToolStripMenuItem,
			this.RenameToolStripMenuItem,
			this.InsertToolStripMenuItem,
			this.DeleteToolStripMenuItem});
			this.SnippetsEditContextMenu.Name = "ContextMenuStrip1";
			resources.ApplyResources(this.SnippetsEditContextMenu, "SnippetsEditContextMenu");
			// 
			// EditToolStripMenuItem
			// 
		    this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
		    this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditToolStripMenuItem_Click);
			// 
			// RenameToolStripMenuItem
			// 
		    this.RenameToolStripMenuItem.Name = "RenameToolStripMenuItem";
            resources.ApplyResources(this.RenameToolStripMenuItem, "RenameToolStripMenuItem");
		    this.RenameToolStripMenuItem.Click += new System.EventHandler(this.RenameToolStripMenuItem_Click);
            // 
            // InsertToolStripMenuItem
            // 
            this.InsertToolStripMenuItem.Name = "InsertToolStripMenuItem";
            resources.ApplyResources(this.InsertToolStripMenuItem, "InsertToolStripMenuItem");
            this.InsertToolStripMenuItem.Click += new System.EventHandler(this.InsertToolStripMenuItem_Click);
            // 
            // DeleteToolStripMenuItem
            // 
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            resources.ApplyResources(this.DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
            this.DeleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItem_Click);
            //
            // barManager1
            //
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.m_toolbar});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_customSnippetsSaveButton,
            this.m_customSnippetsSaveAsButton,
            this.m_customSnippetsOpenButton,
            this.m_customSnippetsOpenMergeButton,
            this.m_customSnippetsPropertiesButton,
            this.m_searchCheckItem});
            this.barManager1.MaxItemId = 6;
            // 
            // m_toolbar
            // 
            this.m_toolbar.BarName = "Tools";
            this.m_toolbar.DockCol = 0;
            this.m_toolbar.DockRow = 0;
            this.m_toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.m_toolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_customSnippetsSaveButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_customSnippetsSaveAsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_customSnippetsOpenButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_customSnippetsOpenMergeButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_customSnippetsPropertiesButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_searchCheckItem)});
            this.m_toolbar.OptionsBar.AllowQuickCustomization = false;
            this.m_toolbar.OptionsBar.DisableClose = true;
            this.m_toolbar.OptionsBar.DisableCustomization = true;
            this.m_toolbar.OptionsBar.DrawDragBorder = false;
            this.m_toolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.m_toolbar, "m_toolbar");
            // 
            // m_customSnippetsSaveButton
            // 
            resources.ApplyResources(this.m_customSnippetsSaveButton, "m_customSnippetsSaveButton");
            this.m_customSnippetsSaveButton.Id = 0;
            this.m_customSnippetsSaveButton.Name = "m_customSnippetsSaveButton";
            this.m_customSnippetsSaveButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_customSnippetsSaveButton_ItemClick);
            // 
            // m_customSnippetsSaveAsButton
            // 
            resources.ApplyResources(this.m_customSnippetsSaveAsButton, "m_customSnippetsSaveAsButton");
            this.m_customSnippetsSaveAsButton.Id = 1;
            this.m_customSnippetsSaveAsButton.Name = "m_customSnippetsSaveAsButton";
            this.m_customSnippetsSaveAsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_customSnippetsSaveAsButton_ItemClick);
            // 
            // m_customSnippetsOpenButton
            // 
            resources.ApplyResources(this.m_customSnippetsOpenButton, "m_customSnippetsOpenButton");
            this.m_customSnippetsOpenButton.Id = 2;
            this.m_customSnippetsOpenButton.Name = "m_customSnippetsOpenButton";
            this.m_customSnippetsOpenButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_customSnippetsOpenButton_ItemClick);
            // 
            // m_customSnippetsOpenMergeButton
            //
            resources.ApplyResources(this.m_customSnippetsOpenMergeButton, "m_customSnippetsOpenMergeButton");
            this.m_customSnippetsOpenMergeButton.Id = 3;
            this.m_customSnippetsOpenMergeButton.Name = "m_customSnippetsOpenMergeButton";
            this.m_customSnippetsOpenMergeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_customSnippetsOpenMergeButton_ItemClick);
            // 
            // m_customSnippetsPropertiesButton
            // 
            resources.ApplyResources(this.m_customSnippetsPropertiesButton, "m_customSnippetsPropertiesButton");
            this.m_customSnippetsPropertiesButton.Id = 4;
            this.m_customSnippetsPropertiesButton.Name = "m_customSnippetsPropertiesButton";
            this.m_customSnippetsPropertiesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_customSnippetsPropertiesButton_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // m_searchCheckItem
            // 
            this.m_searchCheckItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.m_searchCheckItem, "m_searchCheckItem");
            this.m_searchCheckItem.Id = 5;
            this.m_searchCheckItem.Name = "m_searchCheckItem";
            // 
            // CustomSnippetsControl
            // 
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CustomSnippetsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.barDockControlTop, 0);
            this.Controls.SetChildIndex(this.barDockControlBottom, 0);
            this.Controls.SetChildIndex(this.barDockControlRight, 0);
            this.Controls.SetChildIndex(this.barDockControlLeft, 0);
            this.SnippetsEditContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		/// <summary>
		/// The context menu and its items are internal, and their visibility is switched per node
		/// level in SnippetsTreeOnFocusedNodeChanged.
		/// </summary>
		internal CommonContextMenuStrip SnippetsEditContextMenu;
		internal System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem RenameToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem InsertToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem DeleteToolStripMenuItem;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar m_toolbar;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem m_customSnippetsSaveButton;
        private DevExpress.XtraBars.BarButtonItem m_customSnippetsSaveAsButton;
		private DevExpress.XtraBars.BarButtonItem m_customSnippetsOpenButton;
		private DevExpress.XtraBars.BarButtonItem m_customSnippetsOpenMergeButton;
        private DevExpress.XtraBars.BarButtonItem m_customSnippetsPropertiesButton;
		private DevExpress.XtraBars.BarCheckItem m_searchCheckItem;
	 	#endregion
	}
}
