// Stand-in for the CAD host's API: what the MCP tools read of a text box: plain values; no style.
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
