// Stand-in for the CAD host's API: deleting a model state (not the primary one, nor the active one), and the
// settings of a state that the MCP tools read and set.
namespace Inventor
{
    public partial class ModelStateObject
    {
        public ModelState DelegateModelState { get; set; }
        public void Delete()
        {
            if (ModelStateType == ModelStateTypeEnum.kPrimaryModelStateType || m_owner.ActiveModelState == this)
            {
                throw new System.InvalidOperationException(Name + " cannot be deleted: it is the primary or the active model state.");
            }
            m_owner.Remove(this);
        }
        // The part or assembly definition of the document.
        public ComponentDefinition Parent => m_owner.Definition;
        public ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
        public bool ModelStateDelegationAssociative { get; set; }
    }
}
