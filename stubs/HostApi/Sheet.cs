// Stand-in for the CAD host's API: a drawing sheet (a layout, or the model space of a DWG drawing).
namespace Inventor
{
    public interface Sheet
    {
        string Name { get; }
        bool IsModelSpaceSheet { get; }
        AutoCADBlocks AutoCADBlocks { get; }
        double Width { get; }
    }
}
