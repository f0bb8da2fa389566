namespace Autodesk.InventorAddins.Common
{
    public partial class FwButton
    {
        /// <summary>Creates the host's button definition of the command and listens to its clicks and help.</summary>
        void CreateButtonDefinition()
        {
            m_buttonDefinition = CommandFactory.AddButtonDefinition();
            m_buttonDefinition.OnExecute += ButtonDefinition_OnExecute;
            m_buttonDefinition.OnHelp += ButtonDefinition_OnHelp;
        }

        /// <summary>Stops listening to the button definition.</summary>
        internal void Detach()
        {
            if (m_buttonDefinition != null)
            {
                m_buttonDefinition.OnExecute -= ButtonDefinition_OnExecute;
                m_buttonDefinition.OnHelp -= ButtonDefinition_OnHelp;
            }
        }
    }
}
