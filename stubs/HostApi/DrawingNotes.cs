// Stand-in for the CAD host's API: a collection of drawing notes, with the members that the callers read.
namespace Inventor
{
    public interface DrawingNotes : System.Collections.IEnumerable
    {
        PunchNotes PunchNotes { get; }
        HoleThreadNotes HoleThreadNotes { get; }
        BendNotes BendNotes { get; }
        ChamferNotes ChamferNotes { get; }
        LeaderNotes LeaderNotes { get; }
        GeneralNotes GeneralNotes { get; }
        int Count { get; }
    }
}
