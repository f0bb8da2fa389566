namespace iLogic
{
    using Inventor;

    /// <summary>
    /// The named entities of a document, the ones that rules find by name: its work points.
    /// </summary>
    public class NamedEntitiesImplementation
    {
        private readonly Document m_doc;

        public NamedEntitiesImplementation(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>Each named entity under its name.</summary>
        public NameValueMap Entities
        {
            get
            {
                NameValueMap entities = Autodesk.iLogic.Core.iLogicCentral.Instance.Application.TransientObjects.CreateNameValueMap();
                WorkPoints workPoints = (m_doc as PartDocument)?.ComponentDefinition.WorkPoints ?? (m_doc as AssemblyDocument)?.ComponentDefinition.WorkPoints;
                if (workPoints != null)
                {
                    foreach (WorkPoint workPoint in workPoints)
                        entities.Add(workPoint.Name, workPoint);
                }
                return entities;
            }
        }
    }
}
