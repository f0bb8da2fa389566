namespace iLogic
{
    using Inventor;

    /// <summary>
    /// A parameter as a rule names it (for an assembly's component, "component.parameter"), with whether the rule
    /// writes it.
    /// </summary>
    public class CadParamWithName
    {
        public CadParamWithName(Parameter parameter, string name, string documentPath)
        {
            Parameter = parameter;
            Name = string.IsNullOrEmpty(name) ? parameter.Name : name;
            DocumentPath = documentPath ?? string.Empty;
        }

        public Parameter Parameter { get; }
        public string Name { get; }
        public string DocumentPath { get; }
        public bool IsOutput { get; set; }

        public DoubleParamValue GetValueForRule(Document doc) =>
            new DoubleParamValue(System.Convert.ToDouble(ParamUtil.ValueInOwnUnits(Parameter, doc), System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>Sets the value (in the parameter's units) when it differs; true when it changed.</summary>
        public bool ChangeParamIf(DoubleParamValue value, Document doc)
        {
            object newValue = ParamUtil.ValueFromOwnUnits(Parameter, doc, value.DoubleValue);
            if (Equals(newValue, Parameter.Value))
                return false;
            Parameter.Value = newValue;
            return true;
        }
    }
}
