// Stand-in for the CAD host's API: a layout sheet; the stand-in's drawings hold no DWG blocks.
namespace Inventor
{
    public partial class SheetObject : Sheet
    {
        internal SheetObject(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public bool IsModelSpaceSheet => false;
        public AutoCADBlocks AutoCADBlocks { get; } = new AutoCADBlocksObject();
    }
}
