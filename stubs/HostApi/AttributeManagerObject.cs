// Stand-in for the CAD host's API: finds the objects of a document (the document, its faces and edges) whose attribute sets hold an attribute; "*" matches any name, a null value any value.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public class AttributeManagerObject : AttributeManager
    {
        private readonly DocumentObject m_document;

        internal AttributeManagerObject(DocumentObject document)
        {
            m_document = document;
        }

        public ObjectCollection FindObjects(string AttributeSetName = "*", string AttributeName = "*", object AttributeValue = null)
        {
            var found = new ObjectCollectionObject();
            var candidates = new List<KeyValuePair<object, AttributeSets>> { new KeyValuePair<object, AttributeSets>(m_document, m_document.AttributeSets) };
            if (m_document is PartDocumentObject part)
                foreach (SurfaceBodyObject body in part.ComponentDefinition.SurfaceBodies)
                    candidates.AddRange(body.FacesObject.Items.Concat(body.EdgesObject.Items).Select(e => new KeyValuePair<object, AttributeSets>(e, e.AttributeSets)));
            foreach (var candidate in candidates)
            {
                bool matches = candidate.Value.Cast<AttributeSet>().Where(s => AttributeSetName == "*" || s.Name == AttributeSetName)
                    .Any(s => s.Cast<Attribute>().Any(a => (AttributeName == "*" || a.Name == AttributeName) && (AttributeValue == null || Equals(a.Value, AttributeValue))));
                if (matches)
                    found.Add(candidate.Key);
            }
            return found;
        }
    }
}
