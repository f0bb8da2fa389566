using System;
using InventorRegistration;
using System.Reflection;
using System.IO;

class SimpleAddInRegInfo : IAddInRegistrationInfo
{
  string m_guidStr = "{9C28ED35-8E07-40e6-AD2C-3B2C3BD9FA04}";
  string m_descriptiveName = "RegisterSimpleAddIn";
  /// <summary>
  /// Set per instance to the location of the assembly that holds this class, so Register and
  /// Unregister both use that file's directory.
  /// </summary>
  string m_executablePath = Assembly.GetExecutingAssembly().Location;
  VersionSupportRule[] m_supportedVersions = { new VersionSupportRule(VersionSupportType.incNewerVers, "11..") };

  /// <summary>
  /// These file names are passed with that directory to Utils.RegisterDotNetAssemblies.
  /// </summary>
  string[] m_dotNetAssemblies = {"SimpleAddIn.dll"};
    
  public string GuidString
  {
    get { return m_guidStr; }
  }

  public string DescriptiveName
  {
    get { return m_descriptiveName; }
  }

  public string ExecutablePath
  {
    get { return m_executablePath; }
  }

  public VersionSupportRule[] SupportedVersions
  {
    get { return m_supportedVersions; }
  }

  public void Register()
  {
    // Register and Unregister differ only in the third argument: true here, false below.
    Utils.RegisterDotNetAssemblies(
      Path.GetDirectoryName(ExecutablePath), m_dotNetAssemblies, true, true);
  }

  public void Unregister()
  {
    Utils.RegisterDotNetAssemblies(
      Path.GetDirectoryName(ExecutablePath), m_dotNetAssemblies, false, true);
  }

  /// <summary>
  /// Runs the main thread in a single-threaded COM apartment; the value from
  /// Utils.DoAddInRegistration becomes the process exit code.
  /// </summary>
  [STAThread]
  public static int Main(string[] args)
  {
    return Utils.DoAddInRegistration(args, new SimpleAddInRegInfo());
  }
}
