namespace Autodesk.InventorAddins.Common
{
    /// <summary>Base of the framework's managers: each belongs to one add-in server.</summary>
    public abstract class FwManagerBase
    {
        protected FwManagerBase(FwAddinServer server)
        {
            AddinServer = server;
        }

        /// <summary>Gets the add-in server that owns the manager.</summary>
        public FwAddinServer AddinServer { get; private set; }
    }
}
