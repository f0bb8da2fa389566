// Stand-in for the CAD host's API: one model state; Activate makes it the active state of its document.
namespace Inventor
{
    public partial class ModelStateObject : ModelState
    {
        private readonly ModelStatesObject m_owner;

        internal ModelStateObject(ModelStatesObject owner, string name, ModelStateTypeEnum type)
        {
            m_owner = owner;
            Name = name;
            ModelStateType = type;
        }

        public string Name { get; set; }
        public ModelStateTypeEnum ModelStateType { get; }
        public void Activate() => m_owner.ActiveModelState = this;
        public object Document => m_owner.Document;
        /// <summary>No substitute states are made here, so no state has a substitute document.</summary>
        public DocumentDescriptor SubstituteDocumentDescriptor => null;
    }
}
