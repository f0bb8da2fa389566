using Inventor;
using iLogic;

namespace Autodesk.iLogic.RuleEditor;

/// <summary>
/// This class allows code in the rule editor to work without always being able to access Inventor via the iLogic central instance.
/// FileRuleEditor should use this class to get all rules and such, while still allowing them to first call App.ActiveDocument (like CDoc.get_Document does).
/// </summary>
internal class RuleContext
{
    /// <summary>
    /// Holds the document and parameters so lookups can go through this object rather than the
    /// central instance.
    /// </summary>
    internal RuleContext(Document doc, RuleParamContainer paramContainer)
    {
        Document = doc;
        ParameterContainer = paramContainer;
    }

    internal Document Document { get; }

    internal RuleParamContainer ParameterContainer { get; }

    internal global::iLogic.RuleBeingEdited RuleBeingEdited { get; set; }

    internal string GetOtherRuleText(string otherRuleName)
    {
        global::iLogic.RuleStorage.DocumentRuleList rulesInDoc = new global::iLogic.RuleStorage.DocumentRuleList(Document);
        RuleBase rule = rulesInDoc.GetRuleByName(otherRuleName);
        // Null when no rule in the document has that name.
        return rule?.RuleText;
    }

    internal string GetExternalRulePath(string externalRuleName)
    {
        return ExternalRuleFinder.FindRuleFile(externalRuleName, Document, Autodesk.iLogic.Core.iLogicCentral.Instance.InventorServerObject);
    }

    /// <summary>
    /// Returns the resolved file path, or the name unchanged when no file is found, so callers
    /// always get a non-empty value for non-empty input.
    /// </summary>
    internal string GetDllPath(string dllName)
    {
        string filePath = ExternalRuleFinder.FindNonRuleFile(dllName, Document, Autodesk.iLogic.Core.iLogicCentral.Instance.InventorServerObject);

        if (!string.IsNullOrEmpty(filePath))
        {
            return filePath;
        }

        // Don't want to mess up other iLogic code
        return dllName;
    }
}
