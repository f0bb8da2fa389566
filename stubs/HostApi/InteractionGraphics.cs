// Stand-in for the CAD host's API: the graphics that an interaction shows while it runs.
namespace Inventor
{
    public interface InteractionGraphics
    {
        ClientGraphics PreviewClientGraphics { get; }
    }
}
