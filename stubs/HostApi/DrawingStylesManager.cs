// Stand-in for the CAD host's API: a drawing styles manager object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingStylesManager
    {
        DrawingStandardStyle ActiveStandardStyle { get; set; }
        DrawingStandardStyles StandardStyles { get; }
    }
}
