/*
 * Opens a ShowExceptionDialog modally. Every public overload forwards to the private one, reusing
 * the title as the message when none is given and passing null line info when none is given.
 */
using System;
using System.Windows.Forms;
using Autodesk.iLogic.Core.RuleProcessing;

namespace iLogic;

internal static class ShowExceptionDialogLauncher
{
	internal static void ShowException(Exception ex, string title)
	{
		ShowException(ex, title, title);
	}

	internal static void ShowException(Exception ex, string title, string message)
	{
		ShowException(ex, null, title, message);
	}

	internal static void ShowException(Exception ex, RuntimeExceptionLineInfo lineInfo, string title)
	{
		ShowException(ex, lineInfo, title, title);
	}

	private static void ShowException(Exception ex, RuntimeExceptionLineInfo lineInfo, string title, string message)
	{
		using ShowExceptionDialog showExceptionDialog = new ShowExceptionDialog();
		showExceptionDialog.Text = title;
		// A blank line separates the caller's message from the exception text.
		showExceptionDialog.RichTextMessage.Text = message + "\r\n\r\n" + ex.Message;
		// Uses the line-info text when it is present and non-empty, otherwise the full
		// ex.ToString().
		showExceptionDialog.RichTextMoreInfo.Text = ((lineInfo != null && !string.IsNullOrEmpty(lineInfo.AdjustedExceptionToString)) ? lineInfo.AdjustedExceptionToString : ex.ToString());
		showExceptionDialog.ShowDialog();
	}
}
