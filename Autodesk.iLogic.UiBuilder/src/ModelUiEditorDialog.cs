/*
 * The designer edits a copy of the given form, shown as a tree whose nodes carry their elements in
 * Tag, so every edit works on the elements and specifications, never on the tree. Each structural
 * edit ends in Changed, which marks the dialog modified, invalidates the saved customization and
 * rebuilds the whole tree through Select. Renames, from the tree label or the property grid, end
 * in Renamed, which records renamed form buttons and reselects later. OnFormClosing turns an
 * unconfirmed close into keep or drop, then stores the window's size, place and splitter.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.UiBuilderCore.Utilities;
using Autodesk.iLogic.UiBuilder.Properties;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The form designer. On the left what the document offers (its parameters by group, its rules
	/// and external rules, its iProperties; for the launcher its forms and rules), in the middle the
	/// form's elements as a tree, on the right the selected element's properties. Elements are added
	/// from the left, grouped in groups, tabs and rows, moved up and down, renamed (in the tree or the
	/// properties), deleted; Preview shows the form as it stands. The form is edited as a copy: OK
	/// gives it as ModifiedFormSpec, Cancel leaves the form as it was (after asking, when something
	/// changed, through SaveChangesPrompter).
	/// </summary>
	public class ModelUiEditorDialog : CommonModalDialog
	{
		private readonly InventorConnector m_connector;
		private readonly UiStorage m_storage;
		private readonly bool m_isLauncher;
		private readonly FormImplementation m_form;
		private readonly TreeView m_sources = new TreeView { Name = "sourceTree", Dock = DockStyle.Fill, HideSelection = false };
		private readonly TreeView m_formTree = new TreeView { Name = "formTree", Dock = DockStyle.Fill, HideSelection = false, LabelEdit = true };
		private readonly PropertyGrid m_properties = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
		private readonly SplitContainer m_split = new SplitContainer { Dock = DockStyle.Fill };
		private readonly SplitContainer m_right = new SplitContainer { Dock = DockStyle.Fill };
		private bool m_modified;

		public ModelUiEditorDialog(InventorConnector connector, FormImplementation formSpec, UiStorage storage, bool isLauncher)
		{
			m_connector = connector;
			m_storage = storage;
			m_isLauncher = isLauncher;
			// Copying the specification keeps the caller's form untouched until OK;
			// ModifiedFormSpec hands back this copy.
			m_form = new FormImplementation((FormSpecification)formSpec.FormSpecification.Copy());
			NameChanges = new NameChangeCollection();
			Name = "ModelUiEditorDialog";
			Text = string.Format(CultureInfo.CurrentCulture, FormDesignerMessages.Title, isLauncher ? FormDesignerMessages.Forms : formSpec.Name);
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(820, 560);

			var tools = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			AddTool(tools, "addButton", FormDesignerMessages.Add, AddSelectedSource);
			AddTool(tools, "groupButton", FormDesignerMessages.Group, AddGroup);
			if (!isLauncher)
				AddTool(tools, "tabButton", FormDesignerMessages.Tab, AddTab);
			// A row is an empty container placed by the same rules as any new element.
			AddTool(tools, "rowButton", FormDesignerMessages.Row, () => Insert(new UiElementContainer(new ControlRowSpec { Name = FormDesignerMessages.Row })));
			AddTool(tools, "upButton", FormDesignerMessages.MoveUp, () => Move(-1));
			AddTool(tools, "downButton", FormDesignerMessages.MoveDown, () => Move(1));
			AddTool(tools, "deleteButton", FormDesignerMessages.Delete, DeleteSelected);
			AddTool(tools, "previewButton", FormDesignerMessages.Preview, Preview);

			m_right.Panel1.Controls.Add(m_formTree);
			m_right.Panel2.Controls.Add(m_properties);
			m_split.Panel1.Controls.Add(m_sources);
			m_split.Panel2.Controls.Add(m_right);
			Controls.Add(m_split);
			Controls.Add(tools);
			// Brought to the front so it is docked last and fills only the space the top toolbar
			// leaves.
			m_split.BringToFront();

			FillSources();
			FillFormTree();
			// The grid edits the element's specification itself, so its changes need no copying
			// back.
			m_formTree.AfterSelect += (sender, e) => m_properties.SelectedObject = Selected?.Spec;
			// The launcher's root node cannot be renamed; a form's root can.
			m_formTree.BeforeLabelEdit += (sender, e) => e.CancelEdit = e.Node.Tag == m_form && m_isLauncher;
			m_formTree.AfterLabelEdit += (sender, e) =>
			{
				// An empty or null label, as when the edit ends without a change, keeps the old
				// name.
				if (!string.IsNullOrEmpty(e.Label))
					Rename((UiElement)e.Node.Tag, e.Label);
			};
			m_properties.PropertyValueChanged += (sender, e) =>
			{
				// Only a Name change goes to Renamed, with the grid's old value; other property
				// changes just mark the form modified.
				if (e.ChangedItem.PropertyDescriptor?.Name == "Name")
					Renamed(Selected, (string)e.OldValue);
				m_modified = true;
			};
			m_sources.NodeMouseDoubleClick += (sender, e) => AddSelectedSource();
		}

		/// <summary>
		/// Asked when the dialog is closed without OK after a change: Yes keeps the changes, No drops
		/// them, Cancel goes back to the dialog. None set: the changes are dropped.
		/// </summary>
		public static Func<DialogResult> SaveChangesPrompter { get; set; }

		/// <summary>
		/// The edited form.
		/// </summary>
		public FormImplementation ModifiedFormSpec => m_form;

		/// <summary>
		/// The forms renamed by renaming their launcher buttons.
		/// </summary>
		public NameChangeCollection NameChanges { get; private set; }

		/// <summary>
		/// True when elements were added, deleted or moved, so that a user's saved arrangement of the
		/// form no longer fits it.
		/// </summary>
		public bool CustomizationInvalidated { get; private set; }

		/// <summary>
		/// Null when no node is selected.
		/// </summary>
		private UiElement Selected => m_formTree.SelectedNode?.Tag as UiElement;

		private static void AddTool(Control tools, string name, string text, Action action)
		{
			var button = new CommonButton { Name = name, Text = text, AutoSize = true };
			button.Click += (sender, e) => action();
			tools.Controls.Add(button);
		}

		private void FillSources()
		{
			m_sources.BeginUpdate();
			if (m_isLauncher)
			{
				// The launcher offers the stored forms except the launcher page itself; with no
				// storage it offers no forms.
				if (m_storage != null)
					AddSources(FormDesignerMessages.Forms, m_storage.FormNames.Where(name => name != FormSpecification.LauncherUiName).Cast<object>());
			}
			else
			{
				TreeNode parameters = m_sources.Nodes.Add(FormDesignerMessages.Parameters);
				foreach (ParameterGroupEnum group in Enum.GetValues(typeof(ParameterGroupEnum)))
					AddSources(parameters.Nodes, group.ToString(), m_connector.GetParameters(group));
				parameters.Expand();
			}
			AddSources(FormDesignerMessages.Rules, m_connector.Rules);
			AddSources(FormDesignerMessages.ExternalRules, m_connector.ExternalRules);
			if (!m_isLauncher)
			{
				TreeNode properties = m_sources.Nodes.Add(FormDesignerMessages.iProperties);
				foreach (iPropertySetEnum set in Enum.GetValues(typeof(iPropertySetEnum)))
					AddSources(properties.Nodes, set.ToString(), m_connector.GetProperties(set));
			}
			m_sources.EndUpdate();
		}

		private void AddSources(string title, System.Collections.Generic.IEnumerable<object> items) =>
			AddSources(m_sources.Nodes, title, items);

		private static void AddSources(TreeNodeCollection nodes, string title, System.Collections.Generic.IEnumerable<object> items)
		{
			// A group with no items is not added, so empty parameter groups, property sets or rule
			// lists do not show.
			TreeNode[] children = items.Select(item => new TreeNode(item.ToString()) { Tag = item, Name = item.ToString() }).ToArray();
			if (children.Length == 0)
				return;
			TreeNode node = nodes.Add(title);
			node.Nodes.AddRange(children);
			node.Expand();
		}

		private void FillFormTree()
		{
			m_formTree.BeginUpdate();
			m_formTree.Nodes.Clear();
			m_formTree.Nodes.Add(CreateNode(m_form));
			m_formTree.ExpandAll();
			m_formTree.EndUpdate();
		}

		private static TreeNode CreateNode(UiElement element)
		{
			// A rule that is codeblocks gets a marked label; its node Name stays the element's
			// name, which Select searches by.
			string text = element is iLogicRuleControl rule && rule.IsCodeblocks
				? element.Name + " [" + FormDesignerMessages.Codeblocks + "]" : element.Name;
			var node = new TreeNode(text) { Tag = element, Name = element.Name };
			if (element is UiElementContainer container)
				node.Nodes.AddRange(container.Items.Select(CreateNode).ToArray());
			return node;
		}

		private void Select(UiElement element)
		{
			FillFormTree();
			// Names can repeat, so the search over all levels picks the node holding this very
			// element; if none matches, nothing is selected.
			m_formTree.SelectedNode = m_formTree.Nodes.Find(element.Name, true).FirstOrDefault(node => node.Tag == element);
		}

		/// <summary>
		/// A new element goes into the selected container, or after the selected element.
		/// </summary>
		private void Insert(UiElement element)
		{
			// With nothing selected the form itself receives the element.
			UiElement selected = Selected ?? m_form;
			// A tab group takes only groups, as its tabs; any other element selected in it goes
			// after the tab group instead. Selected container otherwise receives it at its end.
			if (selected is UiElementContainer container && !(container.Spec is ControlTabGroupSpec && !(element.Spec is ControlGroupSpec)))
				container.Add(element);
			else
			{
				UiElementContainer parent = selected.Parent ?? m_form;
				// Example: a control selected at index 2 of its parent gets the new element at
				// index 3.
				parent.Insert(parent.Items.IndexOf(selected) + 1, element);
			}
			Changed(element);
		}

		private void Changed(UiElement select)
		{
			m_modified = true;
			CustomizationInvalidated = true;
			Select(select);
		}

		private void AddSelectedSource()
		{
			object source = m_sources.SelectedNode?.Tag;
			// Header nodes of the source tree have no Tag and give null, so nothing is added.
			UiElementSpec spec = source switch
			{
				Parameter parameter => parameter.CreateControlSpec(),
				iProperty property => property.CreateControlSpec(),
				iLogicRule rule => new iLogicRuleControlSpec { Name = rule.Name, RuleName = rule.Name },
				iLogicExternalRule rule => new iLogicExternalRuleControlSpec { Name = rule.Name ?? rule.Path, RuleName = rule.Name, Path = rule.Path },
				string formName => new FormButtonControlSpec { Name = formName },
				_ => null,
			};
			if (spec != null)
				Insert(UiElement.Create(spec));
		}

		// A group around the selected control, or an empty group.
		private void AddGroup()
		{
			var group = new UiElementContainer(new ControlGroupSpec { Name = FormDesignerMessages.Group });
			UiElement selected = Selected;
			// A container, the form's root or no selection gets an empty group through Insert
			// instead of wrapping.
			if (selected == null || selected is UiElementContainer || selected.Parent == null)
			{
				Insert(group);
				return;
			}
			UiElementContainer parent = selected.Parent;
			// The group takes the selected element's place; Add then moves the element out of the
			// parent into the group, so the group stays at that index.
			parent.Insert(parent.Items.IndexOf(selected), group);
			group.Add(selected);
			Changed(group);
		}

		// A new tab on the selected tab group (or the one holding the selected tab), else a new tab group with its first tab.
		private void AddTab()
		{
			UiElement selected = Selected;
			// The selected tab group, or the tab group of a selected tab; otherwise null.
			UiElementContainer tabGroup = selected is UiElementContainer container && container.Spec is ControlTabGroupSpec ? container
				: selected?.Parent?.Spec is ControlTabGroupSpec ? selected.Parent : null;
			if (tabGroup == null)
			{
				tabGroup = new UiElementContainer(new ControlTabGroupSpec { Name = FormDesignerMessages.TabGroup });
				// Insert places the new tab group by its rules and already rebuilds the tree once.
				Insert(tabGroup);
			}
			// Tabs are numbered by count: a tab group with two tabs gets a third named with the
			// tab caption and 3.
			var tab = new UiElementContainer(new ControlGroupSpec { Name = FormDesignerMessages.Tab + " " + (tabGroup.ItemCount + 1) });
			tabGroup.Add(tab);
			Changed(tab);
		}

		private void Move(int step)
		{
			UiElement selected = Selected;
			UiElementContainer parent = selected?.Parent;
			if (parent == null)
				return;
			int index = parent.Items.IndexOf(selected) + step;
			// The bounds are checked against the count before the element is taken out.
			if (index < 0 || index >= parent.ItemCount)
				return;
			// Insert first removes the element, then inserts it: items a, b, c with b moved down
			// gives index 2 and a, c, b; moved up gives index 0 and b, a, c.
			parent.Insert(index, selected);
			Changed(selected);
		}

		private void DeleteSelected()
		{
			UiElement selected = Selected;
			// The form's root has no parent and cannot be deleted.
			if (selected?.Parent == null)
				return;
			UiElementContainer parent = selected.Parent;
			parent.Remove(selected);
			// After a delete the parent is selected.
			Changed(parent);
		}

		private void Rename(UiElement element, string name)
		{
			string oldName = element.Name;
			element.Name = name;
			Renamed(element, oldName);
		}

		private void Renamed(UiElement element, string oldName)
		{
			// Only form buttons are recorded, since renaming one renames the form it shows.
			if (element is FormButtonControl && oldName != element.Name)
				NameChanges.AddNameChange(new NameChange(oldName, element.Name));
			m_modified = true;
			// The tree is rebuilt after the current label edit or grid event has finished, not
			// inside its handler.
			BeginInvoke((MethodInvoker)(() => Select(element)));
		}

		private void Preview()
		{
			// The preview gets its own copy, so whatever it does never reaches the edited form.
			var copy = new FormImplementation((FormSpecification)m_form.FormSpecification.Copy());
			using (var preview = new DynamicForm(copy, m_storage, m_connector, true))
				preview.ShowDialog(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Settings settings = Settings.Default;
			// A width of 0 is the default for a size never saved, so the dialog stays centered on
			// its parent.
			if (settings.EditorSize.Width > 0)
			{
				StartPosition = FormStartPosition.Manual;
				Bounds = new Rectangle(settings.EditorLocation, settings.EditorSize);
			}
			// 220 pixels until a distance is saved.
			m_split.SplitterDistance = settings.EditorSplitterDistance > 0 ? settings.EditorSplitterDistance : 220;
			m_right.SplitterDistance = m_right.Width / 2;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK && m_modified)
			{
				// With no prompter the answer is No, so the changes are dropped.
				DialogResult answer = SaveChangesPrompter?.Invoke() ?? DialogResult.No;
				if (answer == DialogResult.Cancel)
				{
					e.Cancel = true;
					// Resetting to None keeps the dialog open for more editing.
					DialogResult = DialogResult.None;
				}
				else
					DialogResult = answer == DialogResult.Yes ? DialogResult.OK : DialogResult.Cancel;
			}
			base.OnFormClosing(e);
			// Settings are saved only when the dialog really closes.
			if (!e.Cancel)
			{
				Settings settings = Settings.Default;
				settings.EditorSize = Size;
				settings.EditorLocation = Location;
				settings.EditorSplitterDistance = m_split.SplitterDistance;
				settings.Save();
			}
		}
	}
}
