// Stand-in for the CAD host's API: a new model state (named, or the next free "ModelStateN"), the table of the
// states, and the generate-on-save setting.
namespace Inventor
{
    public partial class ModelStatesObject
    {
        public ModelState Add(string Name, ModelState SourceModelState)
        {
            if (string.IsNullOrEmpty(Name))
            {
                int n = m_states.Count;
                do { Name = "ModelState" + n++; } while (m_states.Exists(s => s.Name == Name));
            }
            else if (m_states.Exists(s => s.Name == Name))
            {
                throw new System.ArgumentException(Name + " is already a model state.");
            }
            return Add(Name, ModelStateTypeEnum.kTabularModelStateType);
        }

        internal ComponentDefinition Definition;

        internal bool Remove(ModelStateObject state) => m_states.Remove(state);
        public ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
        public ModelStateTable ModelStateTable => new ModelStateTableObject(this);
    }
}
