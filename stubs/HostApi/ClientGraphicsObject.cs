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

        /// <summary>Client graphics of a definition (in its collection, under the client's id).</summary>
        internal ClientGraphicsObject(ClientGraphicsCollectionObject collection, string clientId)
        {
            m_collection = collection;
            ClientId = clientId;
        }

        private readonly ClientGraphicsCollectionObject m_collection;
        public string ClientId { get; }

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
            m_owner?.Deleted(this);
            m_collection?.Items.Remove(this);
        }

        public int Count => Nodes.Count;
        public GraphicsNode this[int Index] => Nodes[Index - 1];
    }
}
