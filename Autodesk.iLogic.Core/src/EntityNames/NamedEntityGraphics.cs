namespace iLogic.EntityNameStorage
{
    using System.Collections.Generic;
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// The labels of a part's named entities: one graphics node a name (its display name) in the part's client graphics
    /// of iLogic; while the sketch environment is active the labels are taken away (RemovedBySketchEnv).
    /// </summary>
    public class NamedEntityGraphics
    {
        private static readonly HashSet<PartDocument> s_removedBySketchEnv = new HashSet<PartDocument>();
        private readonly PartDocument m_doc;

        public NamedEntityGraphics(PartDocument doc, Application app = null, object unused = null)
        {
            m_doc = doc;
        }

        public bool RemovedBySketchEnv
        {
            get => m_doc != null && s_removedBySketchEnv.Contains(m_doc);
            set
            {
                if (m_doc == null)
                    return;
                if (value)
                    s_removedBySketchEnv.Add(m_doc);
                else
                    s_removedBySketchEnv.Remove(m_doc);
            }
        }

        /// <summary>The label node of the name, or null.</summary>
        public GraphicsNode FindGraphicsNode(string name, ref GraphicsDataSets dataSets)
        {
            ClientGraphics graphics = Graphics(create: false);
            if (graphics == null)
                return null;
            for (int i = 1; i <= graphics.Count; i++)
            {
                if (graphics[i].DisplayName == name)
                    return graphics[i];
            }
            return null;
        }

        internal void AddLabel(string name)
        {
            ClientGraphics graphics = Graphics(create: true);
            graphics.AddNode(graphics.Count + 1).DisplayName = name;
        }

        internal void Clear() => Graphics(create: false)?.Delete();

        private ClientGraphics Graphics(bool create)
        {
            if (m_doc == null)
                return null;
            ClientGraphicsCollection collection = m_doc.ComponentDefinition.ClientGraphicsCollection;
            try
            {
                return collection[iLogicCentral.ClientIdString];
            }
            catch (System.ArgumentException)
            {
                return create ? collection.Add(iLogicCentral.ClientIdString) : null;
            }
        }
    }
}
