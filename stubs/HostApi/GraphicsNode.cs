// Stand-in for the CAD host's API: a node of client graphics, with its transformation.
namespace Inventor
{
    public interface GraphicsNode
    {
        Matrix Transformation { get; set; }
        bool IsTransparentInPlaceEdit { get; set; }
        void AddSurfaceGraphics(SurfaceBody Body);
        void Delete();
        string DisplayName { get; set; }
    }
}
