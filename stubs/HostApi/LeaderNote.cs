// Stand-in for the CAD host's API: a note with a leader (the stand-in's drawings hold none).
namespace Inventor
{
    public interface LeaderNote
    {
        string Text { get; }
    }
}
