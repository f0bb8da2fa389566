// Stand-in for the CAD host's API: a level of detail of an assembly.
namespace Inventor
{
    public interface LevelOfDetailRepresentation
    {
        LevelOfDetailEnum LevelOfDetail { get; }
    }
}
