namespace Autodesk.iLogic.Core
{
    using System;
    using System.Collections.Generic;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The add-in's options that the core reads: the external rule folders and file names, the add-in folder,
    /// the event trigger filter, rule inspection, the spreadsheet engine.
    /// </summary>
    public interface CommonSettings
    {
        string AddinPath { get; set; }
        IList<string> ExternalRuleDirs { get; set; }
        IList<string> ExternalRuleFilenames { get; set; }
        string ExternalRuleDefaultExtension { get; set; }
        string ExternalRuleCurrentDir { get; set; }
        RulesOnEventsFilter RulesOnEventsFilter { get; set; }
        bool RuleInspectionEnabled { get; set; }
        bool RulesOnEventsEnabled { get; set; }
        ExcelEngine ExcelEngine { get; set; }

        event EventHandler ExternalRuleDirsChanged;

        void OnExternalRuleDirsChanged();
    }
}
