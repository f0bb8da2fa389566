using System.Resources;
using Inventor;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Base of an add-in server built on the framework: activation hands the host's application to the
    /// framework and creates the add-in's command manager; deactivation detaches its buttons.
    /// </summary>
    public abstract class FwAddinServer : ApplicationAddInServer
    {
        /// <summary>Gets the add-in's name as shown to the user.</summary>
        public abstract string DisplayName { get; }

        /// <summary>Gets the prefix of the internal names of the add-in's commands.</summary>
        public abstract string InternalNamePrefix { get; }

        /// <summary>Gets the resources with the commands' texts and icons.</summary>
        public abstract ResourceManager CommandResources { get; }

        /// <summary>Gets the add-in's command manager (after activation).</summary>
        public FwCommandMgr CommandManager { get; private set; }

        /// <summary>Shows the help of a command of this add-in.</summary>
        public abstract void ShowHelp(string cmdId);

        public virtual void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime)
        {
            FwGlobalUtils.InventorApplication = AddInSiteObject.Application;
            CommandManager = new FwCommandMgr(this);
        }

        public virtual void Deactivate()
        {
            if (CommandManager != null)
            {
                CommandManager.Detach();
                CommandManager = null;
            }
        }

        public virtual void ExecuteCommand(int CommandID)
        {
        }

        public virtual object Automation
        {
            get { return null; }
        }
    }
}
