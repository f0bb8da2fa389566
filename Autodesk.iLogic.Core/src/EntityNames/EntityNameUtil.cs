namespace iLogic.EntityNameStorage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>Reads the name that an entity (a face, edge or vertex, or an annotation) carries in its attribute sets.</summary>
    public static class EntityNameUtil
    {
        /// <summary>The entity's name, or null when it has none (or cannot carry attributes).</summary>
        public static string GetEntityName(object entity)
        {
            AttributeSets sets = GetAttributeSets(entity);
            if (sets == null || !sets.get_NameIsUsed(EntityNameListAttributeSet.EntitySetName))
                return null;
            AttributeSet set = sets[EntityNameListAttributeSet.EntitySetName];
            return set.get_NameIsUsed(EntityNameListAttributeSet.EntityAttributeName)
                ? Convert.ToString(set[EntityNameListAttributeSet.EntityAttributeName].Value)
                : null;
        }

        internal static AttributeSets GetAttributeSets(object entity)
        {
            if (entity == null)
                return null;
            try
            {
                return CadObjectUtil.GetPropertyValue(entity, "AttributeSets") as AttributeSets;
            }
            catch (MissingMemberException)
            {
                return null;
            }
        }

        /// <summary>The entities of a part that can be named: the faces and edges of its bodies.</summary>
        internal static IEnumerable<object> AllEntities(Document doc)
        {
            if (!(doc is PartDocument part))
                return Enumerable.Empty<object>();
            return part.ComponentDefinition.SurfaceBodies.Cast<SurfaceBody>()
                .SelectMany(b => b.Faces.Cast<object>().Concat(b.Edges.Cast<object>()));
        }
    }
}
