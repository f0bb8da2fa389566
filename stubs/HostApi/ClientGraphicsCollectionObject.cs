// Stand-in for the CAD host's API: the client graphics of a definition in memory (nothing is drawn), by one-based index or client id; a second one of a client id is refused.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ClientGraphicsCollectionObject : ClientGraphicsCollection
    {
        internal readonly List<ClientGraphicsObject> Items = new List<ClientGraphicsObject>();

        public int Count => Items.Count;

        public ClientGraphics this[object Index] =>
            Index is int i ? Items[i - 1] : Items.FirstOrDefault(g => g.ClientId == (string)Index) ?? throw new ArgumentException("No client graphics " + Index);

        public ClientGraphics Add(string ClientId)
        {
            if (Items.Any(g => g.ClientId == ClientId))
                throw new ArgumentException("Client graphics " + ClientId + " exist");
            var graphics = new ClientGraphicsObject(this, ClientId);
            Items.Add(graphics);
            return graphics;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
