// Stand-in for the CAD host's API: a document's parameters, found by name.
namespace Inventor
{
    using System.Runtime.CompilerServices;

    public interface Parameters : System.Collections.IEnumerable
    {
        int Count { get; }

        [IndexerName("Item")]
        Parameter this[object Index] { get; }

        UserParameters UserParameters { get; }
        ModelParameters ModelParameters { get; }
        ReferenceParameters ReferenceParameters { get; }
        FinishParameters FinishParameters { get; }
        ParameterTables ParameterTables { get; }
        DerivedParameterTables DerivedParameterTables { get; }
        object GetValueFromExpression(string Expression, object UnitsSpecifier);
        int AngularDimensionPrecision { get; set; }
        int LinearDimensionPrecision { get; set; }
        DimensionDisplayTypeEnum DimensionDisplayType { get; set; }
        bool DisplayParameterAsExpression { get; set; }
        bool ExportStandardTolerances { get; }
        CustomParameterGroups CustomParameterGroups { get; }
        bool UseStandardTolerances { get; }
    }
}
