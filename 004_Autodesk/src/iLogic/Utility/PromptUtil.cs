using Autodesk.iLogic.CommonUI.Resources;
using Inventor;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace iLogic.Utility
{
    /// <summary>
    /// Utility methods related to prompts.
    /// </summary>
	[System.CLSCompliant(false)]
	public static class PromptUtil
	{
		/// <summary>
		/// Read once, when the type is first used.
		/// </summary>
		private static readonly string DefaultCaption = CommonStrings.iLogic;

		/// <summary>
		/// Gets or sets the Inventor Application
		/// </summary>
		public static Inventor.Application Application { get; set; }

		/// <summary>
		/// Displays a message box using the Inventor pronpt.
		/// </summary>
		/// <param name="message">The message to display in the message box</param>
		/// <param name="buttons">The buttons displayed in the message box</param>
		/// <param name="icon">The icon displayed in the message box</param>
		public static DialogResult ShowPrompt(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// default(PromptMessageRestrictionsEnum) is the enum's zero value.
			return ShowPrompt(message, DefaultCaption, buttons, icon, MessageBoxDefaultButton.Button1, default(PromptMessageRestrictionsEnum));
		}

		/// <summary>
		/// Displays a message box using the Inventor pronpt.
		/// </summary>
		/// <param name="message">The message to display in the message box</param>
		/// <param name="buttons">The buttons displayed in the message box</param>
		/// <param name="icon">The icon displayed in the message box</param>
		/// <param name="restrictions">The restrictions on the type of messgae</param>
		public static DialogResult ShowPrompt(string message, MessageBoxButtons buttons, MessageBoxIcon icon, PromptMessageRestrictionsEnum restrictions)
		{
			return ShowPrompt(message, DefaultCaption, buttons, icon, MessageBoxDefaultButton.Button1, restrictions);
		}

		/// <summary>
		/// Displays a message box using the Inventor pronpt.
		/// </summary>
		/// <param name="message">The message to display in the message box</param>
		/// <param name="caption">The caption of the message box</param>
		/// <param name="buttons">The buttons displayed in the message box</param>
		/// <param name="icon">The icon displayed in the message box</param>
		/// <param name="defaultButton">The default button</param>
		/// <param name="restrictions">The restrictions on the type of messgae</param>
		public static DialogResult ShowPrompt(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, PromptMessageRestrictionsEnum restrictions)
		{
			return ShowPrompt(message, caption, buttons, icon, defaultButton, restrictions, null);
		}

		/// <summary>
		/// Displays a message box using the Inventor pronpt.
		/// </summary>
		/// <param name="message">The message to display in the message box</param>
		/// <param name="caption">The caption of the message box</param>
		/// <param name="buttons">The buttons displayed in the message box</param>
		/// <param name="icon">The icon displayed in the message box</param>
		/// <param name="defaultButton">The default button</param>
		/// <param name="restrictions">The restrictions on the type of messgae</param>
		public static DialogResult ShowPrompt(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, PromptMessageRestrictionsEnum restrictions, string[] promptStrings)
		{
			MsgBoxStyle msgBoxStyle = GetMsgBoxStyle(buttons, defaultButton, icon);
            // Application must be set before any prompt is shown, or this throws
            // NullReferenceException. System.Type.Missing passes an omitted optional COM argument.
            var result = Application.CommandManager.PromptMessage(message, (int)msgBoxStyle, caption, System.Type.Missing, restrictions, promptStrings);
			return GetDialogResult((MsgBoxResult)result);
		}

		private static MsgBoxStyle GetMsgBoxStyle(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon)
		{
			// The WinForms enums share the Win32 MB_ bit values with MsgBoxStyle, so OR-ing them
			// gives a valid style. Example: YesNo (4) | Button2 (256) | Question (32) = 292, which
			// is MsgBoxStyle.YesNo | DefaultButton2 | Question.
			return (MsgBoxStyle)((int)buttons | (int)defaultButton | (int)icon);
		}

		private static DialogResult GetDialogResult(MsgBoxResult msgBoxResult)
		{
			// MsgBoxResult and DialogResult use the same numbers (OK 1 through No 7), so a direct
			// cast maps them.
			return (DialogResult)msgBoxResult;
		}
	}
}
