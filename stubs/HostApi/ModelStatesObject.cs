// Stand-in for the CAD host's API: a document's model states in memory; the primary state exists from the start.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public partial class ModelStatesObject : ModelStates
    {
        private readonly List<ModelStateObject> m_states = new List<ModelStateObject>();

        /// <summary>The document whose states these are.</summary>
        internal object Document { get; set; }

        public ModelStatesObject(string primaryName)
        {
            m_states.Add(new ModelStateObject(this, primaryName, ModelStateTypeEnum.kPrimaryModelStateType));
            ActiveModelState = m_states[0];
        }

        public int Count => m_states.Count;
        public ModelState ActiveModelState { get; internal set; }
        public MemberEditScopeEnum MemberEditScope { get; set; } = MemberEditScopeEnum.kModelStateEdit;

        /// <summary>
        /// Setting the states in edit also sets the scope to them.
        /// </summary>
        public ObjectCollection ModelStatesInEdit
        {
            get => m_inEdit;
            set
            {
                m_inEdit = value;
                MemberEditScope = MemberEditScopeEnum.kModelStatesInEdit;
            }
        }
        private ObjectCollection m_inEdit;

        public ModelState Add(string Name, ModelStateTypeEnum type = ModelStateTypeEnum.kTabularModelStateType)
        {
            var state = new ModelStateObject(this, Name, type);
            m_states.Add(state);
            return state;
        }

        /// <summary>By one-based index or by name.</summary>
        public ModelState this[object Index] =>
            Index is int i ? m_states[i - 1] : m_states.Find(s => s.Name == (string)Index)
                ?? throw new System.ArgumentException("No model state named " + Index);

        public IEnumerator GetEnumerator() => m_states.GetEnumerator();
    }
}
