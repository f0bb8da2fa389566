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
        public System.Collections.Generic.List<GeneralNoteObject> Notes { get; } = new System.Collections.Generic.List<GeneralNoteObject>();

        /// <summary>The stand-in draws nothing: its sheets have no size.</summary>
        public double Width => 0;
        /// <summary>The drawing that holds the sheet.</summary>
        public object Parent { get; internal set; }
    }
}
