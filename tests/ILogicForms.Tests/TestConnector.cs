namespace ILogicForms.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Autodesk.iLogic.UiBuilder;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Inventor;
    using Parameter = Autodesk.iLogic.UiBuilder.Parameter;

    /// <summary>
    /// The test's connector, doing what the add-in's document connector does over a stand-in
    /// document: parameter values (numbers by expression, text, true/false), value lists, the
    /// document's properties, rules that run the test's code, forms that the test shows.
    /// </summary>
    internal class TestConnector : InventorConnector
    {
        private static readonly Dictionary<string, string> s_sets = new Dictionary<string, string>
        {
            ["Summary"] = "Inventor Summary Information",
            ["Project"] = "Design Tracking Properties",
            ["Status"] = "Design Tracking Properties",
            ["Custom"] = "Inventor User Defined Properties",
        };

        public TestConnector()
        {
            Document = new ApplicationObject().Documents.Add(DocumentTypeEnum.kPartDocumentObject);
        }

        public Document Document { get; }

        public Dictionary<string, string[]> ValueLists { get; } = new Dictionary<string, string[]>();

        public Dictionary<string, Action> RuleCode { get; } = new Dictionary<string, Action>();

        public List<string> Log { get; } = new List<string>();

        public Action<string> OnShowForm { get; set; }

        public ParametersObject Parameters => (ParametersObject)Document.Parameters;

        public bool ParameterExists(string paramName) => Find(paramName) != null;

        private Inventor.Parameter Find(string name) => Parameters.Cast<Inventor.Parameter>().FirstOrDefault(p => p.Name == name);

        public ValueWithOverride<string> GetParameterValue(string paramName)
        {
            object value = Find(paramName)?.Value;
            return new ValueWithOverride<string>(value is double ? Find(paramName).Expression : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public ValueWithOverride<double> GetParameterDoubleValue(string paramName) =>
            new ValueWithOverride<double>(Find(paramName)?.Value is double value ? value : 0);

        public ICollection<string> GetMultiValueList(string paramName) =>
            ValueLists.TryGetValue(paramName, out string[] values) ? values : new string[0];

        public object FindValueInList(string paramName, ICollection list, bool isOverridden) =>
            list.Cast<object>().FirstOrDefault(item => Number(item.ToString()) == GetParameterDoubleValue(paramName).Value);

        private static double? Number(string expression) =>
            double.TryParse(expression.Split(' ')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;

        public bool ParameterExpressionIsValid(string paramName, string paramValue) =>
            !(Find(paramName)?.Value is double) || Number(paramValue) != null;

        public void SetParameterValue(string paramName, string paramValue)
        {
            Log.Add("set " + paramName + " = " + paramValue);
            Inventor.Parameter parameter = Find(paramName);
            if (parameter.Value is double)
                parameter.Expression = paramValue;
            else if (parameter.Value is bool)
                parameter.Value = bool.Parse(paramValue);
            else
                parameter.Value = paramValue;
        }

        public void SetValues(IEnumerable<KeyValuePair<string, string>> parameters, IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties)
        {
            foreach (var parameter in parameters)
                SetParameterValue(parameter.Key, parameter.Value);
            foreach (var property in iProperties)
                SetPropertyValue(property.Key, property.Value);
        }

        public IList<Parameter> GetParameters(ParameterGroupEnum group) =>
            group != ParameterGroupEnum.UserParameters ? new List<Parameter>()
                : Parameters.Cast<Inventor.Parameter>().Select(p => (Parameter)(
                    p.Value is bool ? new BooleanParameter()
                    : p.Value is double ? (ValueLists.ContainsKey(p.Name) ? new MultiValueNumericParameter() : (Parameter)new NumericParameter())
                    : ValueLists.ContainsKey(p.Name) ? new MultiValueTextParameter() : new TextParameter()))
                    .Zip(Parameters.Cast<Inventor.Parameter>(), (ui, p) => { ui.Name = p.Name; return ui; }).ToList();

        public IList<iProperty> GetProperties(iPropertySetEnum set) =>
            Document.PropertySets[s_sets[set.ToString()]].Cast<Property>()
                .Select(p => (iProperty)new TextProperty { Name = p.Name, SetName = set.ToString(), LocalizedName = PropertyLocalizedNames.GetLocalizedName(p.Name) }).ToList();

        public bool PropertyExists(string setName, string propertyName) => Property(setName, propertyName) != null;

        private Property Property(string setName, string propertyName) =>
            Document.PropertySets[s_sets[setName]].Cast<Property>().FirstOrDefault(p => p.Name == propertyName);

        public iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName) => new iPropertyIdentifier(setName, propertyName);

        public ValueWithOverride<object> GetPropertyValue(string setName, string propertyName) =>
            new ValueWithOverride<object>(Property(setName, propertyName)?.Value);

        public void SetPropertyValue(iPropertyIdentifier id, object value)
        {
            Log.Add("set " + id + " = " + value);
            Property(id.PropertySetName, id.PropertyName).Value = value;
        }

        public DateTime UndefinedDateValue => new DateTime(1601, 1, 1);

        public IList<iLogicRule> Rules => RuleCode.Keys.Select(name => new iLogicRule { Name = name }).ToList();

        public IList<iLogicExternalRule> ExternalRules => new List<iLogicExternalRule>();

        public int RunRule(string ruleName)
        {
            Log.Add("run " + ruleName);
            if (!RuleCode.TryGetValue(ruleName, out Action code))
                return -1;
            code();
            return 0;
        }

        public int RunExternalRule(string relativePath) => -1;

        public void ShowForm(string formName, bool isGlobal)
        {
            Log.Add("show " + formName + (isGlobal ? " (global)" : ""));
            OnShowForm?.Invoke(formName);
        }

        public void CloseAllForms()
        {
        }
    }
}
