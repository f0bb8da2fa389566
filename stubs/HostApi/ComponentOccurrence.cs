// Stand-in for the CAD host's API: a component placed in an assembly.
namespace Inventor
{
    public interface ComponentOccurrence
    {
        string Name { get; }
        bool Suppressed { get; }
        ComponentDefinition Definition { get; }
        string ActiveModelState { get; set; }
        Matrix Transformation { get; }
        void CreateGeometryProxy(object Geometry, out object Result);
        SurfaceBodies SurfaceBodies { get; }
    }
}
