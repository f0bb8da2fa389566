// Stand-in for the CAD host's API: what the MCP tools read and change of TextBoxObject.
namespace Inventor
{
    public partial class TextBoxObject
    {
        public ContainingSketchBlock ContainingSketchBlock { get; set; }
        public Style Style { get; set; }
        public string Text { get; set; }
        public ObjectTypeEnum Type { get; set; }
    }
}
