using Inventor;

namespace iLogic.iLogicComponent
{
    partial class NewComponentCatcher
    {
        /// <summary>
        /// Waits for the component of the file to be placed in the assembly (the host's place command): its new
        /// occurrence gets the rule that drives its parameters; the command's end without one removes the copy.
        /// </summary>
        internal void SetNewComponentSpec(AssemblyDocument assemDoc, string compoFilename)
        {
            RemoveHandlers();
            m_assemDoc = assemDoc;
            m_pendingCompoFilename = compoFilename;
            m_verifiedComponentCount = 0;
            m_assemEvents.OnNewOccurrence += AssemblyEvents_OnNewOccurrence;
            m_userInputEvents.OnTerminateCommand += UserInputEvents_OnTerminateCommand;
        }

        private void RemoveHandlers()
        {
            m_assemEvents.OnNewOccurrence -= AssemblyEvents_OnNewOccurrence;
            m_userInputEvents.OnTerminateCommand -= UserInputEvents_OnTerminateCommand;
        }
    }
}
