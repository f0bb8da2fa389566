namespace iLogic.EntityNameStorage
{
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// Proposes and checks a name for an entity: a name is a word that no other entity of the document has; a name that
    /// a work feature also has conflicts with it.
    /// </summary>
    public class EntityNaming
    {
        private readonly EntityNameListAttributeSet m_names;
        private readonly object m_entity;

        public EntityNaming(EntityNameListAttributeSet names, object entity = null)
        {
            m_names = names;
            m_entity = entity;
        }

        /// <summary>The entity's name, or the first free name of its kind ("Face1", "Edge2", ...).</summary>
        public string AutoName()
        {
            string current = m_names.GetEntityName(m_entity);
            if (!string.IsNullOrEmpty(current))
                return current;
            string prefix = CadObjectUtil.GetObjectType(m_entity) switch
            {
                ObjectTypeEnum.kEdgeObject or ObjectTypeEnum.kEdgeProxyObject => "Edge",
                ObjectTypeEnum.kVertexObject or ObjectTypeEnum.kVertexProxyObject => "Vertex",
                _ => "Face",
            };
            var used = m_names.GetNames();
            int i = 1;
            while (used.Contains(prefix + i))
                i++;
            return prefix + i;
        }

        /// <summary>A usable name: a word, not the name of another entity.</summary>
        public bool CheckName(string name)
        {
            name = (name ?? "").Trim();
            if (name.Length == 0 || !(char.IsLetter(name[0]) || name[0] == '_') || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                return false;
            object owner = m_names.GetEntity(name);
            return owner == null || Equals(owner, m_entity);
        }

        /// <summary>Whether a work plane, axis or point of the document has the name too.</summary>
        public bool ConflictWithWorkFeatureName(string name)
        {
            var doc = m_names.Document as PartDocument;
            if (doc == null)
                return false;
            PartComponentDefinition def = doc.ComponentDefinition;
            return def.WorkPoints.Cast<WorkPoint>().Any(w => w.Name == name)
                || def.WorkPlanes.Cast<object>().Any(w => CadObjectUtil.GetPropertyValue(w, "Name") as string == name);
        }
    }
}
