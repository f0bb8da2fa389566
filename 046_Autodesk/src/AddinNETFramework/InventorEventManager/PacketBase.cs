namespace AddinNETFramework.InventorEventManager
{
    /// <summary>
    /// A packet that a web panel's page sends to the add-in: the name of the page event it carries.
    /// </summary>
    public class PacketBase
    {
        public string LwsEvent { get; set; }
    }
}
