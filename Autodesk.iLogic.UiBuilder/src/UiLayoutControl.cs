using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// Lays out a form's elements in a layout control and joins them to the host through the
	/// connector: each value control shows its parameter's or property's value, and a new value goes
	/// to the host at once or, on a form that applies its values later, waits until it is applied.
	/// The launcher page is shown by one of these alone; a DynamicForm holds one.
	/// </summary>
	public class UiLayoutControl
	{
		private readonly List<KeyValuePair<ControlSpec, Action>> m_bindings = new List<KeyValuePair<ControlSpec, Action>>();
		private readonly Dictionary<string, string> m_pendingParameters = new Dictionary<string, string>();
		private readonly Dictionary<iPropertyIdentifier, object> m_pendingProperties = new Dictionary<iPropertyIdentifier, object>();
		private InventorConnector m_connector;

		public UiLayoutControl(LayoutControl layoutControl, FormImplementation form, InventorConnector connector,
			ContextMenuStrip contextMenu, bool isGlobal)
			: this(layoutControl, form, connector, contextMenu, isGlobal, null, false)
		{ }

		internal UiLayoutControl(LayoutControl layoutControl, FormImplementation form, InventorConnector connector,
			ContextMenuStrip contextMenu, bool isGlobal, DynamicForm dynamicForm, bool preview)
		{
			LayoutControl = layoutControl;
			Form = form;
			m_connector = connector;
			ContextMenu = contextMenu;
			IsGlobal = isGlobal;
			DynamicForm = dynamicForm;
			Preview = preview;

			if (contextMenu != null)
				layoutControl.ContextMenuStrip = contextMenu;
			Control root = form.CreateControl(this);
			root.Location = new Point(6, 6);
			layoutControl.Controls.Add(root);
		}

		public LayoutControl LayoutControl { get; private set; }

		public FormImplementation Form { get; private set; }

		public bool IsGlobal { get; private set; }

		/// <summary>
		/// A new connector (another document) shows that document's values.
		/// </summary>
		public InventorConnector InventorConnector
		{
			get { return m_connector; }
			set
			{
				m_connector = value;
				UpdateParameter(string.Empty);
			}
		}

		internal ContextMenuStrip ContextMenu { get; private set; }

		internal DynamicForm DynamicForm { get; private set; }

		/// <summary>
		/// The designer's preview: values are shown, but nothing reaches the host and no rule runs.
		/// </summary>
		internal bool Preview { get; private set; }

		/// <summary>
		/// True while the controls are being filled, so that they report no change of their own.
		/// </summary>
		internal bool Updating { get; private set; }

		internal bool ChangesModelImmediately => !Preview && Form.FormSpecification.ChangesModelImmediately;

		internal bool HasPendingValues => m_pendingParameters.Count > 0 || m_pendingProperties.Count > 0;

		/// <summary>
		/// Registers what refreshes a control from its value, and fills it now.
		/// </summary>
		internal void Bind(ControlSpec spec, Action refresh)
		{
			m_bindings.Add(new KeyValuePair<ControlSpec, Action>(spec, refresh));
			Refresh(refresh);
		}

		/// <summary>
		/// Refreshes the controls that show the parameter (all of them for an empty name, those of
		/// iProperties for "iProperty").
		/// </summary>
		public void UpdateParameter(string parameterName)
		{
			if (LayoutControl.IsDisposed)
				return;
			foreach (var binding in m_bindings.ToList())
			{
				if (binding.Key.DependsOnParameter(parameterName))
					Refresh(binding.Value);
			}
		}

		private void Refresh(Action refresh)
		{
			bool updating = Updating;
			Updating = true;
			try
			{
				refresh();
			}
			finally
			{
				Updating = updating;
			}
		}

		internal ValueWithOverride<string> GetParameterValue(string name) =>
			m_pendingParameters.TryGetValue(name, out string pending)
				? new ValueWithOverride<string>(pending)
				: m_connector.GetParameterValue(name);

		internal object GetPropertyValue(string setName, string propertyName)
		{
			iPropertyIdentifier id = m_connector.GetInternalPropertyName(setName, propertyName);
			if (m_pendingProperties.TryGetValue(id, out object pending))
				return pending;
			return m_connector.GetPropertyValue(setName, propertyName)?.Value;
		}

		internal void ParameterValueChanged(string name, string value)
		{
			if (Updating)
				return;
			if (ChangesModelImmediately)
			{
				m_connector.SetParameterValue(name, value);
				UpdateParameter(string.Empty);
			}
			else
				m_pendingParameters[name] = value;
		}

		internal void PropertyValueChanged(string setName, string propertyName, object value)
		{
			if (Updating)
				return;
			iPropertyIdentifier id = m_connector.GetInternalPropertyName(setName, propertyName);
			if (ChangesModelImmediately)
			{
				m_connector.SetPropertyValue(id, value);
				UpdateParameter("iProperty");
			}
			else
				m_pendingProperties[id] = value;
		}

		/// <summary>
		/// Sends the values that wait to the host, all at once.
		/// </summary>
		internal void ApplyValues()
		{
			if (Preview || !HasPendingValues)
				return;
			var parameters = m_pendingParameters.ToList();
			var properties = m_pendingProperties.ToList();
			m_pendingParameters.Clear();
			m_pendingProperties.Clear();
			m_connector.SetValues(parameters, properties);
			UpdateParameter(string.Empty);
		}

		internal void RuleButtonClicked(iLogicRuleControl rule)
		{
			iLogicRuleControlSpec spec = rule.Spec;
			if (spec.IsApplyButton)
				ApplyValues();
			if (spec.IsCloseButton && DynamicForm != null)
				DynamicForm.CloseWith(spec.IsApplyButton ? FormResult.Done : FormResult.Close);
			if (Preview)
				return;
			if (spec is iLogicExternalRuleControlSpec external)
				m_connector.RunExternalRule(external.Path);
			else
				m_connector.RunRule(spec.RuleName);
			UpdateParameter(string.Empty);
		}

		internal void FormButtonClicked(FormButtonControl formButton)
		{
			if (!Preview)
				m_connector.ShowForm(formButton.Name, IsGlobal);
		}

		/// <summary>
		/// A text box whose new text counts when it is left, or with Enter on a single line; text that
		/// is not valid is marked and kept back. Gives what refreshes it.
		/// </summary>
		internal Action BindTextBox(TextBox box, Func<string> read, Func<string, bool> isValid, Action<string> commit)
		{
			Color normal = box.BackColor;
			void Commit()
			{
				if (Updating || box.Text == read())
					return;
				bool valid = isValid(box.Text);
				box.BackColor = valid ? normal : Color.MistyRose;
				if (valid)
					commit(box.Text);
			}
			box.Validated += (sender, e) => Commit();
			box.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == Keys.Enter && !box.Multiline)
				{
					Commit();
					e.SuppressKeyPress = true;
				}
			};
			return () =>
			{
				box.Text = read();
				box.BackColor = normal;
			};
		}

		/// <summary>
		/// A control with its caption beside it or above it.
		/// </summary>
		internal static Control Labeled(ControlSpec spec, Control editor)
		{
			bool above = spec.TextLocation == ElementLocations.Top;
			var panel = new FlowLayoutPanel
			{
				FlowDirection = above ? FlowDirection.TopDown : FlowDirection.LeftToRight,
				WrapContents = false,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				Margin = new Padding(0, 2, 0, 2),
			};
			var label = new Label
			{
				Text = spec.Name,
				AutoSize = !above,
				MinimumSize = new Size(above ? 0 : 110, 0),
				Anchor = AnchorStyles.Left,
				TextAlign = Alignment(TextAlignment.Left),
				Margin = new Padding(3, 6, 3, 0),
			};
			if (above)
				label.Size = new Size(editor.Width, label.PreferredHeight);
			panel.Controls.Add(label);
			panel.Controls.Add(editor);
			return panel;
		}

		internal static ContentAlignment Alignment(TextAlignment alignment) =>
			alignment == TextAlignment.Center ? ContentAlignment.MiddleCenter
				: alignment == TextAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;

		/// <summary>
		/// The editor's width: the specification's minimum width (in em or pixels) or a default.
		/// </summary>
		internal static int EditorWidth(ControlSpec spec, Control editor)
		{
			int width = spec.SizeConstraints.MinimumSize.Width.ValueInPixels(editor.Font.Height, 1.0);
			return width > 0 ? width : 160;
		}
	}
}
