namespace Autodesk.iLogic.Core
{
    using System;
    using Autodesk.iLogic.Core.RuleProcessing;
    using Autodesk.iLogic.Core.Security;
    using Inventor;

    /// <summary>
    /// What the core asks of the add-in that created it (the add-in's server): its application, its dialogs for
    /// errors and for the approval of unsafe rules, the browser's update.
    /// </summary>
    public interface iLogicAddin
    {
        Application Application { get; }

        void ShowException(Exception ex, RuntimeExceptionLineInfo lineInfo, string title);

        void ShowException(Exception ex, string title);

        void ShowCompileErrors(string errors, string warnings, string title);

        /// <summary>True when the user lets the rule load although it uses the unsafe items.</summary>
        bool ApproveUnsafeRuleItems(RuleWithUnsafeItems rule);

        void RulesBrowserUpdate(Document doc, bool outOfProcess);

        /// <summary>Moves the rules of a document of an older format when it opens (null: none).</summary>
        DocumentMigrator DocumentMigrator { get; }
    }
}
