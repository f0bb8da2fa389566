/*
 * Base for commands that do their work in a single call. OnExecuteCommand optionally stops
 * Inventor's active command, then calls the subclass's OnExecute; termination does nothing.
 * Constructors stop the active command by default, and the three-argument form also sets HasHelp.
 */
using System;

namespace Autodesk.InventorAddins.Common
{
    [CLSCompliant(false)]
    public abstract class SimpleCommand : Command
    {
        /// <summary>
        /// Fixed at construction; when true, any running Inventor command is stopped before
        /// OnExecute.
        /// </summary>
        private readonly bool m_stopActiveCommand;

        protected abstract void OnExecute();

        protected SimpleCommand(Inventor.Application application)
            : this(application, true)
        {
        }

        protected SimpleCommand(Inventor.Application application, bool stopActiveCommand)
            : base(application)
        {
            m_stopActiveCommand = stopActiveCommand;
        }

        /// <summary>
        /// A command without help of its own (its dialog has its help) opens no help topic when asked.
        /// </summary>
        protected SimpleCommand(Inventor.Application application, bool stopActiveCommand = true, bool showHelp = true)
            : this(application, stopActiveCommand)
        {
            HasHelp = showHelp;
        }

        protected override void OnExecuteCommand()
        {
            if (m_stopActiveCommand)
            {
                // Ends whatever command Inventor is running, so OnExecute starts from an idle
                // command state.
                ThisApplication.CommandManager.StopActiveCommand();
            }

            OnExecute();
        }

        protected override void OnTerminateCommand()
        {
        }
    }
}
