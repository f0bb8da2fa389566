/*
 * Decides whether rule-related commands are enabled for the active edit document. SetIsEnabled
 * caches the result so factories can read it without querying the application again.
 */
#region Using Directives

using Autodesk.iLogic.Runtime;
using Inventor;

#endregion

namespace iLogic.Commands
{
    internal class RuleRelatedEnabledChecker
    {
        internal bool CommandIsEnabled { get; private set; }

        internal void SetIsEnabled(Application app)
        {
            CommandIsEnabled = CheckCommandIsEnabled(app);
        }

        internal static bool CheckCommandIsEnabled(Application app)
        {
            Document doc = app.ActiveEditDocument;
            // Rule editing is refused for iPart members, standard Content Center members,
            // model-state members edited in place, and substitute model-state documents.
            // CheckRunRuleIsEnabled excludes only the first two.
            if (doc != null
                && !CadDocUtil.IsiPartMember(doc)
                && !CadDocUtil.IsStandardContentCenterMember(doc)
                && !IsModelStateMemberEditInPlace(app, doc)
                && !ModelStateUtils.IsSubstituteModelStateDocument(doc))
            {
                return true;
            }

            return false;
        }

        internal static bool CheckRunRuleIsEnabled(Application app)
        {
            Document doc = app.ActiveEditDocument;
            if (doc != null
                && !CadDocUtil.IsiPartMember(doc)
                && !CadDocUtil.IsStandardContentCenterMember(doc))
            {
                return true;
            }
            return false;
        }

        internal static bool IsModelStateMemberEditInPlace(Application app, Document activeEditDoc)
        {
            // In place means the edit document differs from the top-level active document, for
            // example a part being edited inside an assembly.
            return activeEditDoc != app.ActiveDocument && ModelStateUtils.IsModelStateMember(activeEditDoc);
        }
    }
}
