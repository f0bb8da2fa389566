// Stand-in for the CAD host's API: the empty collection that the stand-in hands out for what it does not model (features, materials,
// render styles, patterns, joints, finish parameters, parameter tables).
namespace Inventor
{
    using System.Collections;

    public sealed class EmptyHostCollection : PartFeatures, Features, Materials, RenderStyles, OccurrencePatterns,
        AssemblyJoints, SheetMetalStyles, FinishParameters, ParameterTables, DerivedParameterTables, DrawingDimensions
    {
        public static EmptyHostCollection Instance { get; } = new EmptyHostCollection();

        public int Count => 0;

        public ParameterTable this[int Index] => throw new System.ArgumentOutOfRangeException(nameof(Index));

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
