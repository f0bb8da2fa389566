namespace InventorApprentice {
    /// <summary>
    /// The apprentice server as this tool uses it: the active design project and the help manager.
    /// </summary>
    public interface ApprenticeServerComponent {

        InventorApprentice.DesignProjectManager DesignProjectManager { get; }

        InventorApprentice.HelpManager HelpManager { get; }
    }
}
