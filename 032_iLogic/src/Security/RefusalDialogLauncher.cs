/*
 * Builds and shows the modal error task dialog for a rule refused in high security mode. The
 * collapsible details list the first unsafe items, and the content names the rule and its
 * document. When the availability probe succeeds, an extra command link is added and its click
 * handling is set up by SecurityDialogAaAffordance. The callback state set up for that handling is
 * cleared once the dialog returns.
 */
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;
using Autodesk.Windows;
using System;
using System.Linq;
using System.Windows.Forms;

namespace iLogic.Security
{
   internal static class RefusalDialogLauncher
   {
      /// <summary>
      /// Caps how many unsafe items appear in the details; any further items are replaced by a
      /// trailing "...".
      /// </summary>
      private const int UnsafeItemsMaxLines = 10;

      /// <summary>
      /// Returns false on every path, including when an exception is swallowed.
      /// </summary>
      internal static bool ShowRefusal(IntPtr ownerWindow, RuleWithUnsafeItems ruleWui)
      {
         try
         {
            string expandedText = SecurityResources.RuleBlockedInHighSecurityMode;
            expandedText += Environment.NewLine + Environment.NewLine;
            expandedText += SecurityResources.PotentiallyDangerousCode + Environment.NewLine;

            // With 14 unsafe items, linesShown is 10, so items 0 through 9 are joined and "..." is
            // appended; with 3 items all three are shown and nothing is appended.
            int linesShown = Math.Min(ruleWui.UnsafeItems.Count, UnsafeItemsMaxLines);
            expandedText += string.Join(Environment.NewLine, ruleWui.UnsafeItems.ToArray(), 0, linesShown);
            if (linesShown < ruleWui.UnsafeItems.Count)
               expandedText += Environment.NewLine + "...";

            var rule = ruleWui.Rule;
            var location = CadDocUtil.DisplayNameExt(ruleWui.Document);
            // External rules use the "running from file" text and other rules the "rule in file"
            // text; both are formatted with the rule name as {0} and the document display name as
            // {1}.
            var contentText = SecurityResources.iLogicHasDisabledARule + " " +
               string.Format(rule is ExternalRuleReference ? SecurityResources.ExternalRuleRunningFromFile : SecurityResources.RuleInFile, rule.Name, location);

            var dlg = new TaskDialog();
            dlg.WindowTitle = SecurityResources.SecurityAlert;
            dlg.MainInstruction = SecurityResources.RuleBlockedInHighSecurityMode;
            dlg.Id = "iLogicRuleSecurityRefusal";
            dlg.MainIcon = TaskDialogIcon.Error;
            dlg.ContentText = contentText;
            dlg.ExpandedText = expandedText;
            dlg.ExpandFooterArea = true;
            dlg.ExpandedControlText = SecurityResources.HideDetails;
            dlg.CollapsedControlText = SecurityResources.ShowDetails;
            dlg.AllowDialogCancellation = true;

            // The same availability flag drives the command-link style, the extra button and the
            // callback setup, so all three agree.
            bool aaAvailable = AssistantAvailabilityProbe.IsAvailable(iLogicCentral.Instance.Application);

            dlg.CommonButtons = TaskDialogCommonButtons.Ok;

            if (aaAvailable)
            {
               dlg.UseCommandLinks = true;
               SecurityDialogAaAffordance.TryAddButton(dlg, aaAvailable);
            }

            // Receives contentText so later status messages can be appended to the same base text.
            SecurityDialogAaAffordance.Configure(dlg, ruleWui, aaAvailable, contentText, ownerWindow);

            try
            {
               dlg.Show(ownerWindow);
            }
            finally
            {
               SecurityDialogAaAffordance.ClearActiveCallbackState();
            }
         }
         catch (Exception)
         {
         }

         return false;
      }
   }

}
