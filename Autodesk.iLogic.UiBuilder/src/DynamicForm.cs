using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// An iLogic form: the elements of its specification over the document that the connector
	/// reaches, and the specification's predefined buttons (Done, OK/Cancel, OK/Cancel/Apply). A form
	/// shown modally stands on ModalFormStack while it is open, so that a form opened from it is
	/// shown over it.
	/// </summary>
	public class DynamicForm : ThemeableCommonForm
	{
		private readonly UiLayoutControl m_layout;
		private readonly FlowLayoutPanel m_buttons;
		private FormResult m_result = FormResult.Close;

		public DynamicForm(FormImplementation form, UiStorage storage, InventorConnector connector, bool preview)
		{
			FormSpecification spec = form.FormSpecification;
			Name = "DynamicForm";
			Text = form.Name;
			FormSpecGuid = form.Guid;
			Storage = storage;
			IsDefaultThemeActive = string.IsNullOrEmpty(spec.StyleAndSkinName.SkinName);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;

			m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 38, Padding = new Padding(4) };
			switch (spec.PredefinedButtons)
			{
				case FormPredefinedButtonsEnum.Done:
					AddButton("Done", FormResult.Done, true);
					break;
				case FormPredefinedButtonsEnum.OkCancel:
				case FormPredefinedButtonsEnum.OkCancelApply:
					if (spec.PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply)
						AddButton("Apply", FormResult.None, true);
					AddButton("Cancel", FormResult.Cancel, false);
					AddButton("OK", FormResult.OK, true);
					break;
			}

			var layoutControl = LayoutControlFactory.CreateLayoutControl();
			layoutControl.Dock = DockStyle.Fill;
			m_layout = new UiLayoutControl(layoutControl, form, connector, null, false, this, preview);
			Controls.Add(layoutControl);
			if (m_buttons.Controls.Count > 0)
				Controls.Add(m_buttons);

			Size content = layoutControl.Controls[0].GetPreferredSize(Size.Empty);
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			ClientSize = new Size(
				Math.Min(Math.Max(content.Width + 24, 260), screen.Width * 9 / 10),
				Math.Min(content.Height + 24 + (m_buttons.Controls.Count > 0 ? m_buttons.Height : 0), screen.Height * 9 / 10));
		}

		/// <summary>
		/// The forms shown modally, the last one opened on top.
		/// </summary>
		public static Stack<DynamicForm> ModalFormStack { get; } = new Stack<DynamicForm>();

		public Guid FormSpecGuid { get; private set; }

		public UiStorage Storage { get; private set; }

		public UiLayoutControl LayoutControl => m_layout;

		/// <summary>
		/// Listens to the host for a modeless form; it is stopped when the form closes.
		/// </summary>
		public NonModalEventsHandler EventsManager { get; set; }

		/// <summary>
		/// True when the form has no skin of its own and follows the host's theme.
		/// </summary>
		public bool IsDefaultThemeActive { get; private set; }

		/// <summary>
		/// How the form was closed.
		/// </summary>
		public FormReturnValue ReturnValue => new FormReturn(m_result);

		/// <summary>
		/// Shows the parameter's new value in the controls that show it (all for an empty name).
		/// </summary>
		public void UpdateParameter(string parameterName)
		{
			m_layout.UpdateParameter(parameterName);
		}

		/// <summary>
		/// Turns the form's controls off while the host runs a command, and on again.
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			m_layout.LayoutControl.Enabled = enabled;
			m_buttons.Enabled = enabled;
		}

		/// <summary>
		/// Closes the form from any thread; a form already closed stays so.
		/// </summary>
		public void SafeClose()
		{
			if (IsDisposed || Disposing)
				return;
			if (InvokeRequired)
				BeginInvoke((MethodInvoker)SafeClose);
			else
				Close();
		}

		internal void CloseWith(FormResult result)
		{
			m_result = result;
			Close();
		}

		private void AddButton(string text, FormResult result, bool applies)
		{
			var button = new SimpleButton { Name = text + "Button", Text = text, Size = new Size(80, 26) };
			button.Click += (sender, e) =>
			{
				if (applies)
					m_layout.ApplyValues();
				if (result != FormResult.None)
					CloseWith(result);
			};
			m_buttons.Controls.Add(button);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (Modal)
				ModalFormStack.Push(this);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (ModalFormStack.Count > 0 && ModalFormStack.Peek() == this)
				ModalFormStack.Pop();
			EventsManager?.RemoveHandlers();
			EventsManager = null;
			base.OnFormClosed(e);
		}
	}
}
