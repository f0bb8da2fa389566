// Stand-in for the CAD host's API: what the MCP tools read and change of ViewObject.
namespace Inventor
{
    public partial class ViewObject
    {
        public Camera Camera { get; set; }
    }
}
