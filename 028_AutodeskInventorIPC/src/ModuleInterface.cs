namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// Entry point to initialize the module
  /// </summary>
  public static class ModuleInterface
  {
    public static bool Initialize(IInterOperUtility interOper)
    {
      Utility.InterOper = interOper;

      // register the ADP CommTerm factory
      new ADP.ADPCommTermFactory();

      return true;
    }

    public static IInvCmdService CmdService
    {
      get; set;
    }

    public static string LastError
    {
      get; set;
    }
  }
}
