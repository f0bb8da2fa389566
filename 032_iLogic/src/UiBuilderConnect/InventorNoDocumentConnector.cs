/*
 * Stands in for a document connector when no document is open, so a form can still be built and
 * shown. Every query returns a fixed empty, false, zero or null result, every setter, rule runner
 * and form command does nothing, and storage is handed back unchanged. The only call that reaches
 * the running application is IsActiveDarkTheme, which reads the current frame colour scheme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace iLogic.UiBuilderConnect
{
    internal class InventorNoDocumentConnector : InventorConnector
    {
        /// <summary>
        /// Held only so IsActiveDarkTheme can read the application's colour schemes.
        /// </summary>
        private readonly Inventor.Application Application;

        internal InventorNoDocumentConnector(Inventor.Application app)
        {
            this.Application = app;
        }

        public bool UpdateAfterChange { get; set; }

        /// <summary>
        /// Has no body: there is no document whose values could be pushed to or pulled from the
        /// form.
        /// </summary>
        public void Update()
        {
        }

        public bool DocumentIsClosing { get; set; }

        /// <summary>
        /// Fixed at false, so any caller branching on an open document takes its no-document path.
        /// </summary>
        public bool DocumentIsOpen => false;

        /// <summary>
        /// Returns the storage it is given, with no connection step.
        /// </summary>
        public UiStorage EnsureStorageConnection(UiStorage storage) => storage;

        public bool EnablePositionAndSizeSaving { get; set; }

        public string ObserverOverrideValue => string.Empty;

        public List<string> GetEnablingParameterNames(string nameToExclude) => new List<string>();

        /// <summary>
        /// Reports true for every name, including names that do not exist.
        /// </summary>
        public bool GetEnablingParameterValue(string paramName) => true;

        public ICollection<string> GetMultiValueList(string paramName) => new List<string>();

        /// <summary>
        /// Returns null whatever the list or override flag.
        /// </summary>
        public object FindValueInList(string paramName, ICollection list, bool isOverridden) => null;

        public bool ParameterExists(string paramName) => false;

        /// <summary>
        /// Parameter values come back as an empty string or zero wrapped in ValueWithOverride,
        /// never null.
        /// </summary>
        public ValueWithOverride<string> GetParameterValue(string paramName) => new ValueWithOverride<string>(string.Empty);

        public ValueWithOverride<double> GetParameterDoubleValue(string paramName) => new ValueWithOverride<double>(0);

        public void SetParameterValue(string paramName, string paramValue) { }

        public void SetValues(IEnumerable<KeyValuePair<string, string>> parameters,
    IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties) { }

        public List<string> TextParameterNames => new List<string>();

        public bool ParameterExpressionIsValid(string paramName, string paramValue) => true;

        public bool IsOverrideValue(string value) => false;

        public bool RuleExists(string ruleName) => false;

        /// <summary>
        /// Returns 0 without running anything, as RunExternalRule does below.
        /// </summary>
        public int RunRule(string ruleName) => 0;

        public bool ExternalRuleExists(string relativePath) => false;

        public int RunExternalRule(string relativePath) => 0;

        public void ShowForm(string formName, bool isGlobal) { }

        public void CloseForm(FormSpecification formSpec) { }

        public void CloseAllForms() { }

        public IList<Parameter> GetParameters(ParameterGroupEnum group) => new List<Parameter>();

        public IList<iLogicRule> Rules => new List<iLogicRule>();

        public bool RuleIsCodeblocks(string ruleName) => false;

        public IList<iLogicExternalRule> ExternalRules => new List<iLogicExternalRule>();

        public IList<iProperty> GetProperties(iPropertySetEnum set) => new List<iProperty>();

        public bool PropertyExists(string setName, string propertyName) => false;

        /// <summary>
        /// Builds an identifier whose set and property names are both empty strings.
        /// </summary>
        public iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName) =>
            new iPropertyIdentifier(string.Empty, string.Empty);

        /// <summary>
        /// Unlike the parameter getters, this returns null rather than a wrapped default, so
        /// callers must test for null.
        /// </summary>
        public ValueWithOverride<object> GetPropertyValue(string setName, string propertyName) => null;

        public void SetPropertyValue(iPropertyIdentifier id, object value) { }

        /// <summary>
        /// Builds a new fixed DateTime on each read and does not consult any document.
        /// </summary>
        public DateTime UndefinedDateValue => new DateTime(1601, 1, 1);

        /// <summary>
        /// Returns false, meaning delayed rule running was not entered; ExitDelayedRuleRunningMode
        /// then does nothing.
        /// </summary>
        public bool EnterDelayedRuleRunningMode() => false;

        public void ExitDelayedRuleRunningMode(bool runRules) { }

        /// <summary>
        /// True only when the application frame colour equals the dark theme value; any other
        /// scheme counts as not dark.
        /// </summary>
        public bool IsActiveDarkTheme() => Application.ColorSchemes.ApplicationFrameColor == Inventor.ApplicationFrameColorTypeEnum.kDarkApplicationFrameColorTheme;
    }
}
