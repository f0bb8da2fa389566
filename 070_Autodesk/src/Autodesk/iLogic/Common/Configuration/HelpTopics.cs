/*
 * Gathers help-page file names as string constants for the iLogic help topics, plus the enum of
 * resolved security modes that SecurityModeSite stores.
 */
namespace Autodesk.iLogic.Common.Configuration
{
    public static class HelpTopics
    {
        public const string Default = "/iLogic_Overview.htm";
        public const string AboutILogic = "About_iLogic.htm";
        public const string EventTriggers = "Event_Triggers.htm";
        public const string PlaceComponent = "Place_iLogic_Component.htm";
        public const string RuleEditor = "Rule_Editor.htm";
        public const string RuleEditorOptions = "Rule_Editor_Options.htm";
        public const string CodeSnippets = "Code_Snippets.htm";
        public const string RuleBrowser = "Rule_Browser.htm";
        public const string ExternalRules = "External_Rules.htm";
        public const string Configuration = "iLogic_Configuration.htm";
        public const string DesignCopy = "ILOGIC_DESIGN_COPY.htm";
        public const string DesignCopySettings = "ILOGIC_DESIGN_COPY_SETTINGS.htm";
        public const string FormEditor = "ILOGIC_FORM_EDITOR.htm";
        public const string FormsAndRulesEditor = "ILOGIC_FORMS_AND_RULES_EDITOR.htm";
        public const string RuleLogger = "Rule_Logger.htm";
        public const string EntityName = "ILOGIC_ENTITY_NAME.htm";
        public const string DrawingCaptureCurrentState = "ILOGIC_CAPTURE_DRAWING_STATE.htm";
        public const string CodeblocksOverview = "CODEBLOCKS_OVERVIEW";
    }

    public enum ResolvedSecurityMode
    {
        /// <summary>
        /// Standard is the zero value, so a default-initialized ResolvedSecurityMode holds it, and
        /// SecurityModeSite falls back to it after Reset.
        /// </summary>
        Standard,
        HighSecurity,
        /// <summary>
        /// High is an alias with the same underlying value as HighSecurity, so the two compare
        /// equal and ToString may print either name.
        /// </summary>
        High = HighSecurity
    }
}
