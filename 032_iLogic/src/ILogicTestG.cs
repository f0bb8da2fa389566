/*
 * Diagnostic routines that exercise rule enumeration, user settings, parameter counting, document
 * references, unit parsing and locale detection. Most of them only read values into locals or
 * discards and return nothing, so their effect is whatever the called APIs do, plus any exception
 * they throw.
 */
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.UI;
using Inventor;
using System.Threading;

namespace iLogic;

/// <summary>
/// Contains code which performs various tests.
/// </summary>
static class ILogicTestG
{
    /// <summary>
    /// Returns early when the document has no rules. Otherwise it enumerates them and casts each
    /// item to iLogicRule, so an item of another type throws InvalidCastException.
    /// </summary>
    internal static void RuleEnumeratorTest(Document doc, StandardAddInServer iLogicAddin)
    {
        //RuleEnumerable:
        RuleStorage.DocumentRuleList list = new(doc);
        if (!list.HasRules)
            return;
        foreach (object ob in new RuleEnumerable(list, iLogicAddin.iLogicCentral.InventorServerObject))
            _ = (Autodesk.iLogic.Interfaces.iLogicRule)ob;
    }

    /// <summary>
    /// Reads the path of the per-user roaming-and-local configuration file that
    /// System.Configuration would use.
    /// </summary>
    public static void SettingsTest()
    {
        //Get the location (the path) of the user settings file:
        string p = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
    }

    public static void RuleParameterCounterTest(Inventor.Application app, Document doc)
    {
        // The application is passed through an `as` cast. The counter gathers the parameters used
        // by the document's rules and then prints, for debugging, which rules use each parameter.
        RuleParameterCounter ruleParamCounter = new(app as InventorServerObject, true, false);
        ruleParamCounter.GetUsedParams(doc);
        ruleParamCounter.DebugPrintRulesForParameters();
    }

    public static void ListReferences(Document doc, Inventor.Application app)
    {
        if (doc is null)
            return;
        // Walks the document's direct reference descriptors and reads ReferencedDocument only when
        // it is non-null.
        foreach (DocumentDescriptor o in doc.ReferencedDocumentDescriptors)
        {
            FileDescriptor fd = o.ReferencedFileDescriptor;
            if (o.ReferencedDocument is not null)
                _ = o.ReferencedDocument;
        }
    }

    public static void ParameterTypeTest(Document doc)
    {
        UnitsOfMeasure uof = doc.UnitsOfMeasure;
        // Asks the document's units which unit type each of three unit strings maps to.
        UnitsTypeEnum t1 = uof.GetTypeFromString("m");
        UnitsTypeEnum t2 = uof.GetTypeFromString("zoll");
        UnitsTypeEnum t3 = uof.GetTypeFromString("pouce");
    }

    public static void LocaleTest(Inventor.Application app)
    {
        // Collects the culture name from the thread and from CultureInfo, plus two separate
        // comma-locale checks, so they can be compared side by side.
        string threadName = Thread.CurrentThread.CurrentCulture.Name;
        string cultureName = System.Globalization.CultureInfo.CurrentCulture.Name;
        bool inCommaLocale1 = ConvInvariant.InCommaLocale();
        _ = app.Locale;
        bool inCommaLocale2 = iLogic.LocaleReader.UseComma();
    }
}
