// Stand-in for the CAD host's API: an add-in's client graphics, recorded as their nodes.
namespace Inventor
{
    using System.Collections.Generic;

    public class ClientGraphicsObject : ClientGraphics
    {
        private readonly InteractionGraphicsObject m_owner;

        internal ClientGraphicsObject(InteractionGraphicsObject owner)
        {
            m_owner = owner;
        }

        public List<GraphicsNodeObject> Nodes { get; } = new List<GraphicsNodeObject>();

        public GraphicsNode AddNode(int Id)
        {
            var node = new GraphicsNodeObject(this, Id);
            Nodes.Add(node);
            return node;
        }

        public void Delete()
        {
            Nodes.Clear();
            m_owner.Deleted(this);
        }
    }
}
