/*
 * Works out where a refused rule's source can be found, for use in a rule appraisal prompt. An
 * external rule is identified by its file path, which must exist on disk. Any other rule is
 * identified by its name together with its document's full path, or the document's display name if
 * it has no full path. It returns false with a null reference whenever a needed piece is missing
 * or cannot be read.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Security;
using System.IO;

namespace iLogic.Security
{
   internal static class RuleAppraisalRuleSourceReader
   {
      internal static bool TryCreateRuleReference(RuleWithUnsafeItems ruleWui, out RuleAppraisalRuleReference ruleReference)
      {
         ruleReference = null;
         if (ruleWui == null || ruleWui.Rule == null)
            return false;

         var externalRule = ruleWui.Rule as ExternalRuleReference;
         if (externalRule != null)
         {
            if (string.IsNullOrEmpty(externalRule.FilePath))
               return false;

            // A file check that throws, for example on a malformed path, is treated the same as a
            // missing file.
            try
            {
               if (!File.Exists(externalRule.FilePath))
                  return false;
            }
            catch
            {
               return false;
            }

            // External references carry only the file path; the third argument stays null.
            ruleReference = new RuleAppraisalRuleReference("external", externalRule.FilePath, null);
            return true;
         }

         var document = ruleWui.Document;
         if (document == null || string.IsNullOrEmpty(ruleWui.Rule.Name))
            return false;

         var documentPathOrName = GetDocumentPathOrName(document);
         if (string.IsNullOrEmpty(documentPathOrName))
            return false;

         // Internal references pair the rule name with the document path or name.
         ruleReference = new RuleAppraisalRuleReference("internal", ruleWui.Rule.Name, documentPathOrName);
         return true;
      }

      /// <summary>
      /// An unsaved document has an empty FullFileName and falls back to DisplayName; if either
      /// property throws, the result is null, which the caller treats as failure.
      /// </summary>
      private static string GetDocumentPathOrName(Inventor.Document doc)
      {
         try
         {
            if (!string.IsNullOrEmpty(doc.FullFileName))
               return doc.FullFileName;
            return doc.DisplayName;
         }
         catch
         {
            return null;
         }
      }
   }
}
