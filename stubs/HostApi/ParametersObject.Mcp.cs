// Stand-in for the CAD host's API: the parameter settings and groups that the MCP tools read (model, reference,
// derived, finish parameters and parameter tables are empty), the user parameters, and removing one.
namespace Inventor
{
    public partial class ParametersObject
    {
        public int AngularDimensionPrecision { get; set; }
        public CustomParameterGroups CustomParameterGroups { get; set; } = EmptyCollection.Instance;
        public DimensionDisplayTypeEnum DimensionDisplayType { get; set; }
        public bool DisplayParameterAsExpression { get; set; }
        public bool ExportStandardTolerances { get; set; }
        // An expression here is a number with an optional unit (as a user parameter takes it).
        public object GetValueFromExpression(string Expression, object UnitsSpecifier) =>
            UserParametersObject.ParseExpression(Expression, out _);
        public int LinearDimensionPrecision { get; set; }
        public bool UseStandardTolerances { get; set; }
        internal bool Remove(ParameterObject parameter) => m_parameters.Remove(parameter);
    }
}
