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
        object GetValueFromExpression(string Expression, object UnitsSpecifier);
        int AngularDimensionPrecision { get; set; }
        int LinearDimensionPrecision { get; set; }
        DimensionDisplayTypeEnum DimensionDisplayType { get; set; }
        bool DisplayParameterAsExpression { get; set; }
        ParameterTables ParameterTables { get; }
        bool ExportStandardTolerances { get; }
        CustomParameterGroups CustomParameterGroups { get; }
        DerivedParameterTables DerivedParameterTables { get; }
        FinishParameters FinishParameters { get; }
        ModelParameters ModelParameters { get; }
        ReferenceParameters ReferenceParameters { get; }
        bool UseStandardTolerances { get; }
    }
}
