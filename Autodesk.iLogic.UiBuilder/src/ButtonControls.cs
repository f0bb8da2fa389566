using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Resources;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A button that runs a rule of the document or an external rule; a rule button can apply the
	/// form's values first and close the form.
	/// </summary>
	public class iLogicRuleControl : UiElement
	{
		public iLogicRuleControl(iLogicRuleControlSpec spec)
			: base(spec)
		{ }

		/// <summary>
		/// Tells whether a rule of the document is a codeblocks rule; null: none is.
		/// </summary>
		public static Func<string, bool> IsCodeblocksRuleFunction { get; set; }

		public new iLogicRuleControlSpec Spec => (iLogicRuleControlSpec)base.Spec;

		public bool IsExternal => Spec is iLogicExternalRuleControlSpec;

		public bool IsCodeblocks => !IsExternal && IsCodeblocksRuleFunction != null && IsCodeblocksRuleFunction(Spec.RuleName);

		/// <summary>
		/// Opens the button's rule in the rule editor.
		/// </summary>
		public void EditRule(RuleConnector connector)
		{
			if (Spec is iLogicExternalRuleControlSpec external)
				connector.EditExternalRule(external.Path);
			else
				connector.EditRule(Spec.RuleName);
		}

		internal override Control CreateControl(UiLayoutControl layout)
		{
			SimpleButton button = ButtonControls.Create(this, Spec, layout);
			button.Click += (sender, e) => layout.RuleButtonClicked(this);
			return button;
		}
	}

	/// <summary>
	/// A button of the launcher that opens a form, named as the form.
	/// </summary>
	public class FormButtonControl : UiElement
	{
		public FormButtonControl()
			: this(new FormButtonControlSpec())
		{ }

		public FormButtonControl(FormButtonControlSpec spec)
			: base(spec)
		{ }

		public FormButtonControlSpec FormButtonControlSpec => (FormButtonControlSpec)Spec;

		/// <summary>
		/// Asks whether the form is to be deleted with its button.
		/// </summary>
		public bool ConfirmDelete() =>
			OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, FormDesignerMessages.ConfirmDeleteForm, Name),
				Strings.iLogic, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

		internal override Control CreateControl(UiLayoutControl layout)
		{
			SimpleButton button = ButtonControls.Create(this, FormButtonControlSpec, layout);
			button.Click += (sender, e) => layout.FormButtonClicked(this);
			return button;
		}
	}

	internal static class ButtonControls
	{
		// The button carries its element in Tag, which the launcher's context menu reads.
		internal static SimpleButton Create(UiElement element, ButtonControlSpec spec, UiLayoutControl layout)
		{
			var button = new SimpleButton
			{
				Name = element.Name,
				Text = spec.TextVisible ? element.Name : string.Empty,
				Image = spec.Image.Bitmap,
				ImageAlign = System.Drawing.ContentAlignment.MiddleLeft,
				TextAlign = UiLayoutControl.Alignment(TextAlignment.Center),
				Tag = element,
				ContextMenuStrip = layout.ContextMenu,
				AutoSize = true,
				MinimumSize = new System.Drawing.Size(UiLayoutControl.EditorWidth(spec, new Control()), 26),
			};
			return button;
		}
	}
}
