// Stand-in for the CAD host's API: what the MCP tools read and change of ButtonDefinitionObject.
namespace Inventor
{
    public partial class ButtonDefinitionObject
    {
        public void Execute2(bool Synchronous) => throw new System.NotSupportedException("Execute2: the host stand-in does not do this.");
    }
}
