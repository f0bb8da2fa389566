/*
 * Asks the user once per session for consent to rule appraisal, tracking local rules and rules
 * from untrusted sources separately. A Yes is remembered in a static flag for that source kind
 * only, so later requests of the same kind return true without asking. A No records nothing, so
 * the next request asks again.
 */
using System;
using System.Windows.Forms;

namespace iLogic.Security
{
   internal static class RuleAppraisalSessionConsent
   {
      /// <summary>
      /// Static fields are shared across all threads and dialogs for the life of the process until
      /// ResetForTesting clears them.
      /// </summary>
      private static bool s_localConsentGranted;
      private static bool s_outsideConsentGranted;

      internal static bool EnsureConsent(IWin32Window owner, bool isFromUntrustedSource)
      {
         if (isFromUntrustedSource)
         {
            if (s_outsideConsentGranted)
               return true;
         }
         else
         {
            if (s_localConsentGranted)
               return true;
         }

         string consentText = isFromUntrustedSource
            ? SecurityResources.RuleAppraisalConsentOutside
            : SecurityResources.RuleAppraisalConsentLocal;
         consentText += Environment.NewLine + Environment.NewLine + SecurityResources.RuleAppraisalDisclaimer;

         // The second button (No) is the default, so pressing Enter declines.
         var choice = MessageBox.Show(
            owner,
            consentText,
            SecurityResources.RuleAppraisalConsentTitle,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Information,
            MessageBoxDefaultButton.Button2);

         if (choice == DialogResult.Yes)
         {
            if (isFromUntrustedSource)
               s_outsideConsentGranted = true;
            else
               s_localConsentGranted = true;
            return true;
         }

         return false;
      }

      internal static void ResetForTesting()
      {
         s_localConsentGranted = false;
         s_outsideConsentGranted = false;
      }
   }
}
