// Stand-in for the CAD host's API: what the MCP tools read and change of ParametersObject.
namespace Inventor
{
    public partial class ParametersObject
    {
        public int AngularDimensionPrecision { get; set; }
        public CustomParameterGroups CustomParameterGroups { get; set; } = EmptyCollection.Instance;
        public DerivedParameterTables DerivedParameterTables { get; set; } = EmptyCollection.Instance;
        public DimensionDisplayTypeEnum DimensionDisplayType { get; set; }
        public bool DisplayParameterAsExpression { get; set; }
        public bool ExportStandardTolerances { get; set; }
        public FinishParameters FinishParameters { get; set; } = EmptyCollection.Instance;
        public object GetValueFromExpression(string Expression, object UnitsSpecifier) => throw new System.NotSupportedException("GetValueFromExpression: the host stand-in does not do this.");
        public int LinearDimensionPrecision { get; set; }
        public ModelParameters ModelParameters { get; set; } = EmptyCollection.Instance;
        public ParameterTables ParameterTables { get; set; } = EmptyCollection.Instance;
        public ReferenceParameters ReferenceParameters { get; set; } = EmptyCollection.Instance;
        public bool UseStandardTolerances { get; set; }
        public UserParameters UserParameters { get; set; }
    }
}
