// Stand-in for the CAD host's API: a positional representation (a name; the master one is the assembly's own).
namespace Inventor
{
    public partial class PositionalRepresentationObject : PositionalRepresentation
    {
        private readonly RepresentationsManagerObject m_manager;

        internal PositionalRepresentationObject(RepresentationsManagerObject manager, string name, bool master)
        {
            m_manager = manager;
            Name = name;
            Master = master;
        }

        public string Name { get; set; }
        public bool Master { get; }

        public void Activate()
        {
            m_manager.ActivePositionalRepresentation = this;
            var document = (AssemblyDocumentObject)m_manager.Definition.FactoryDocument;
            document.Application.RepresentationEvents.ActivatePositionalRepresentation(document, this);
        }
    }
}
