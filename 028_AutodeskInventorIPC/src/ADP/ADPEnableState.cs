namespace Autodesk.Inventor.IPC.ADP
{
  /// <summary>
  /// Whether the host sends ADP facets; eNotInitialized until the host has been asked once.
  /// Enabled and Inventor are the names other modules use for eEnabled.
  /// </summary>
  public enum ADPEnableState
  {
    eNotInitialized,
    eEnabled,
    eDisabled,
    Enabled = eEnabled,
    Inventor = eEnabled,
  }
}
