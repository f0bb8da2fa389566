/*
 * Adds a command-link button to the security refusal task dialog and handles its click. The
 * launcher calls TryAddButton and Configure before showing the dialog, and
 * ClearActiveCallbackState after the dialog returns. Configure stores the rule, owner window and
 * base content text in a thread-static field that the dialog callback reads. On a click the
 * callback checks consent, resolves where the rule's source is, builds a prompt and dispatches it.
 * On success it closes the dialog; on failure it appends a status message to the dialog's content
 * and leaves the dialog open.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace iLogic.Security
{
   internal static class SecurityDialogAaAffordance
   {
      // Single CommandLink button ID for the Rule Appraisal affordance.
      internal const int ButtonId = 1003;

      /// <summary>
      /// 2 is the standard Win32 IDCANCEL button id.
      /// </summary>
      private const int CancelButtonId = 2;

      /// <summary>
      /// Each thread sees its own value, so the callback finds the state only when it runs on the
      /// thread that called Configure.
      /// </summary>
      [ThreadStatic]
      private static CallbackState s_callbackState;

      internal static void Configure(TaskDialog dlg, RuleWithUnsafeItems ruleWui, bool aaAvailable, string baseContentText, IntPtr ownerWindow)
      {
         // Clearing first means an early return leaves no state from an earlier dialog.
         ClearActiveCallbackState();
         if (!aaAvailable || dlg == null || ruleWui == null)
            return;

         s_callbackState = new CallbackState
         {
            RuleWui = ruleWui,
            OwnerWindow = ownerWindow,
            BaseContentText = baseContentText
         };

         dlg.Callback = OnTaskDialogCallback;
      }

      internal static void TryAddButton(TaskDialog dlg, bool aaAvailable)
      {
         if (!aaAvailable || dlg == null)
            return;

         // In a command link, the text after "\n" appears as the secondary line under the main
         // text.
         dlg.Buttons.Add(new TaskDialogButton
         {
            ButtonId = SecurityDialogAaAffordance.ButtonId,
            ButtonText = SecurityResources.RuleAppraisalButton1 + "\n" + SecurityResources.RuleAppraisalButton2
         });
      }

      internal static void ClearActiveCallbackState()
      {
         s_callbackState = null;
      }

      /// <summary>
      /// Resets both this dialog state and the session consent flags.
      /// </summary>
      internal static void ResetSessionStateForTesting()
      {
         ClearActiveCallbackState();
         RuleAppraisalSessionConsent.ResetForTesting();
      }

      /// <summary>
      /// Returns false for any notification other than a click on ButtonId, leaving those to the
      /// dialog; every later path returns true after handling the click.
      /// </summary>
      private static bool OnTaskDialogCallback(ActiveTaskDialog activeDialog, TaskDialogCallbackArgs args, object callbackData)
      {
         var callbackState = s_callbackState;
         if (callbackState == null || activeDialog == null || args == null)
            return false;

         if (args.Notification != TaskDialogNotification.ButtonClicked)
            return false;

         if ((int)args.ButtonId != ButtonId)
            return false;

         // A zero handle gives a null owner, so the consent message box has no owner window.
         IWin32Window dialogOwner = callbackState.OwnerWindow != IntPtr.Zero
            ? new Win32WindowWrapper(callbackState.OwnerWindow)
            : null;

         // Declining leaves the dialog unchanged, and the button can be clicked again.
         if (!RuleAppraisalSessionConsent.EnsureConsent(dialogOwner, callbackState.RuleWui.IsFromUntrustedSource))
            return true;

         RuleAppraisalRuleReference ruleReference;
         if (!RuleAppraisalRuleSourceReader.TryCreateRuleReference(callbackState.RuleWui, out ruleReference))
         {
            UpdateStatusText(activeDialog, callbackState, SecurityResources.RuleAppraisalReadFailed);
            return true;
         }

         var documentNameExt = CadDocUtil.DisplayNameExt(callbackState.RuleWui.Document);
         // Copies the unsafe items into a list for the prompt builder.
         var unsafeItemsList = new System.Collections.Generic.List<string>(callbackState.RuleWui.UnsafeItems);
         string prompt = RuleAppraisalPromptBuilder.BuildPrompt(
            callbackState.RuleWui.Rule.Name,
            documentNameExt,
            unsafeItemsList,
            ruleReference,
            callbackState.RuleWui.IsFromUntrustedSource);

         var dispatch = AssistantQueryClient.Instance.TryDispatchQuery(prompt);
         if (!dispatch.Success)
         {
            // Prefers the client's own error message and uses the generic resource text only when
            // that message is empty.
            string statusText = string.IsNullOrEmpty(dispatch.Error)
               ? SecurityResources.RuleAppraisalQueryFailed
               : dispatch.Error;
            UpdateStatusText(activeDialog, callbackState, statusText);
            return true;
         }

         // Query dispatched — close the security dialog.
         activeDialog.ClickButton(CancelButtonId);
         return true;
      }

      /// <summary>
      /// Always rebuilds from BaseContentText, so a second failure replaces the earlier status
      /// message rather than stacking below it.
      /// </summary>
      private static void UpdateStatusText(ActiveTaskDialog activeDialog, CallbackState state, string statusText)
      {
         var statusContent = state.BaseContentText;
         if (!string.IsNullOrEmpty(statusText))
            statusContent = statusContent + Environment.NewLine + Environment.NewLine + statusText;
         activeDialog.UpdateContentText(statusContent);
      }

      /// <summary>
      /// Holds what the callback needs but cannot get from the callback arguments.
      /// </summary>
      private sealed class CallbackState
      {
         internal RuleWithUnsafeItems RuleWui;
         internal IntPtr OwnerWindow;
         internal string BaseContentText;
      }

      /// <summary>
      /// Lets a raw window handle serve as the owner of a WinForms MessageBox.
      /// </summary>
      private sealed class Win32WindowWrapper : IWin32Window
      {
         private readonly IntPtr _handle;

         internal Win32WindowWrapper(IntPtr handle)
         {
            _handle = handle;
         }

         public IntPtr Handle { get { return _handle; } }
      }
   }
}
