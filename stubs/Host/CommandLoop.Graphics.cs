// Stand-in for the CAD host program: what the graphics window shows of the add-ins' client graphics.
namespace Host
{
    using System.Linq;
    using Inventor;

    public partial class CommandLoop
    {
        /// <summary>`graphics`: the client graphics of the active part or assembly, one line each: the client's id and
        /// the display names of its nodes (a label shows its name).</summary>
        private void Graphics()
        {
            ComponentDefinitionObject definition = ((ModelDocumentObject)ActiveDocumentObject()).ComponentDefinition;
            foreach (ClientGraphicsObject graphics in definition.ClientGraphicsCollection)
            {
                m_output.WriteLine("graphics " + graphics.ClientId + ": " + string.Join(", ", graphics.Nodes.Select(n => n.DisplayName)));
            }
            m_output.WriteLine(definition.ClientGraphicsCollection.Count + " client graphics");
        }
    }
}
