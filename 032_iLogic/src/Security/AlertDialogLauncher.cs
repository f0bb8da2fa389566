/*
 * Builds and shows the shield task dialog that says a rule was blocked for unsafe code, then turns
 * the pressed button into an AlertDialogResult. The collapsible details list remote assembly
 * origins and up to ten unsafe items. The main text names the rule and its document, and it starts
 * with an extra warning for untrusted sources. Assistant buttons and callbacks go through
 * SecurityDialogAaAffordance, whose callback state is cleared once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;
using Autodesk.Windows;

namespace iLogic.Security
{
	class AlertDialogLauncher
	{
		internal static AlertDialogResult ShowDialog(IntPtr ownerWindow, RuleWithUnsafeItems ruleWui, bool canMarkAsSafe)
		{
			var xamlResourceName = new Uri("Autodesk.iLogic;component/Security/AlertDialog.xaml", UriKind.Relative);

			var decommendTask = SecurityResources.WarningAboutRuleSource;
			decommendTask += Environment.NewLine + Environment.NewLine;

			if (ruleWui.RemoteAssemblyOriginDetails != null && ruleWui.RemoteAssemblyOriginDetails.Count > 0)
			{
				decommendTask += SecurityResources.RemoteAssemblyReferencesHeader + Environment.NewLine;
				decommendTask += String.Join(Environment.NewLine, ruleWui.RemoteAssemblyOriginDetails);
				decommendTask += Environment.NewLine;
				decommendTask += Environment.NewLine;
			}

			decommendTask += SecurityResources.PotentiallyDangerousCode + Environment.NewLine;

			// At most ten items are listed: with 14 unsafe items, items 0 to 9 are joined and a
			// trailing "..." marks the four left out.
			int howMannyItems = Math.Min(ruleWui.UnsafeItems.Count, 10);
			decommendTask += String.Join(Environment.NewLine, ruleWui.UnsafeItems.ToArray(), 0, howMannyItems);
			if (howMannyItems < ruleWui.UnsafeItems.Count)
				decommendTask += Environment.NewLine + "...";
			
			var rule = ruleWui.Rule;
			var docName = CadDocUtil.DisplayNameExt(ruleWui.Document);
			// External rule references and embedded rules use different format strings, each
			// filled with the rule name and then the document display name.
			var ruleDetail = string.Format((rule is ExternalRuleReference) ? SecurityResources.ExternalRuleRunningFromFile : SecurityResources.RuleInFile, rule.Name, docName);

			var text = SecurityResources.iLogicHasDisabledARule + " " + ruleDetail + Environment.NewLine + Environment.NewLine + (canMarkAsSafe ? SecurityResources.IfYouTrustTheContents : SecurityResources.IfYouTrustTheContentsWithSave);

			if (ruleWui.IsFromUntrustedSource)
				text = SecurityResources.FileFromAnotherComputerWarning + Environment.NewLine + Environment.NewLine + text;

			Dictionary<string, string> dictionary = new Dictionary<string, string>();

			bool verificationChecked = false;
			int radioButtonResult = 0;
			try
			{
				var dlg = TaskDialog.CreateFromFile(xamlResourceName, null, dictionary);
				dlg.WindowTitle = SecurityResources.SecurityAlert;
				dlg.MainInstruction = SecurityResources.SecurityAlert;
				dlg.Id = "iLogicRuleSecurity";
				dlg.MainIcon = TaskDialogIcon.Shield;
				dlg.ExpandedText = decommendTask;
				dlg.ExpandFooterArea = true;
				dlg.ContentText = text;
				bool assistantAvail = AssistantAvailabilityProbe.IsAvailable(iLogicCentral.Instance.Application);

				//By default Close is appended to the dialog (but only for the parent window not the expanded details)
				dlg.CommonButtons = TaskDialogCommonButtons.None;

				dlg.ExpandedControlText = SecurityResources.HideDetails;
				dlg.CollapsedControlText = SecurityResources.ShowDetails;
				dlg.VerificationFlagChecked = false;
				dlg.AllowDialogCancellation = true;
				dlg.UseCommandLinks = true;

				// Only the buttons added below appear, so when canMarkAsSafe is false the skip and
				// run choices are missing.
				dlg.Buttons.Clear();

				if (canMarkAsSafe)
					dlg.Buttons.Add(new TaskDialogButton() { ButtonId = 1001, ButtonText = SecurityResources.DoNotRunTheRule1 + "\n" + SecurityResources.DoNotRunTheRule2 });
				// Called between the two Add calls so any button it adds sits between skip and
				// run.
				SecurityDialogAaAffordance.TryAddButton(dlg, assistantAvail);
				if (canMarkAsSafe)
					dlg.Buttons.Add(new TaskDialogButton() { ButtonId = 1002, ButtonText = SecurityResources.RunTheRule1 + "\n" + SecurityResources.RunTheRule2 });

				SecurityDialogAaAffordance.Configure(dlg, ruleWui, assistantAvail, text, ownerWindow);

				int nResult;
				try
				{
					nResult = dlg.Show(ownerWindow, ref verificationChecked, ref radioButtonResult); // This shows the dialog
				}
				finally
				{
					// Runs in finally so the callback state is reset even when Show throws.
					SecurityDialogAaAffordance.ClearActiveCallbackState();
				}
				// Only button 1002 makes OkToRun true. The second flag is true when 1001 or 1002
				// was chosen, and those buttons exist only when canMarkAsSafe is true. Cancelling
				// gives neither.
				var ok = canMarkAsSafe && (nResult == 1001 || nResult == 1002);
				return new AlertDialogResult(nResult == 1002, ok);
			}
			catch (Exception)
			{
			}

			// Any exception while building or showing the dialog ends here and counts as not
			// approved.
			return new AlertDialogResult(false, false);
		}
	}
}
